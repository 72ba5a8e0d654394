using UnityEngine;
using fgl.SimpleJSON;
using System.IO;

/// <summary>
/// One bike of the table. Its locked and just-unlocked flags are saved to Bikes/[bikeType].moto.
/// </summary>
public class BikeRecord {

    public int ID;
    public BikeGarageRecord BikeGarageRecord = new BikeGarageRecord();
    public BikePrefabRecord BikePrefabRecord = new BikePrefabRecord();
    public BikeRequirements Requirements = new BikeRequirements();
    public BikeFeatures Features = new BikeFeatures();

    private bool _locked = true;
    private bool _justUnlocked;
    private int _price;

    private string FilePath { get { return DataManager.BikeCacheFilePath + ID + ".moto"; } }

    /// <summary>
    /// Returns false for an ID below 1, which is what a row whose ID did not parse gives.
    /// </summary>
    public bool CreateBikeRecord(int id, BikeGarageRecord garageRecord, BikePrefabRecord prefabRecord, BikeRequirements requirements, bool isLocked, int price){
        if(id < 1)
            return false;
        ID = id;
        BikeGarageRecord = garageRecord;
        BikePrefabRecord = prefabRecord;
        Requirements = requirements;
        _locked = isLocked;
        _price = price;
        return true;
    }

    public bool IsLocked(){
        return _locked;
    }

    public bool IsJustUnlocked(){
        return _justUnlocked;
    }

    /// <summary>
    /// Returns true only when a locked bike becomes unlocked; that bike is then just unlocked.
    /// </summary>
    public bool setLock(bool value){
        if(_locked == value)
            return false;
        _locked = value;
        if(!value)
            _justUnlocked = true;
        Save();
        return !value;
    }

    public void JustUsed(){
        if(!_justUnlocked)
            return;
        _justUnlocked = false;
        Save();
    }

    public void UpdateFromRestore(BikeRecord bike){
        _locked = bike._locked;
        _justUnlocked = bike._justUnlocked;
    }

    #region LOAD|SAVE

    public void Save(){
        JSONClass json = new JSONClass();
        json["Locked"].AsBool = _locked;
        json["JustUnlocked"].AsBool = _justUnlocked;
        Directory.CreateDirectory(DataManager.BikeCacheFilePath);
        File.WriteAllText(FilePath, json.ToString());
    }

    /// <summary>
    /// A missing or empty file is replaced by a Save of the current state.
    /// </summary>
    public void Load(){
        string contents = File.Exists(FilePath) ? File.ReadAllText(FilePath) : string.Empty;
        if(contents.Length == 0){
            Save();
            return;
        }
        JSONNode json = JSON.Parse(contents);
        _locked = json["Locked"].AsBool;
        _justUnlocked = json["JustUnlocked"].AsBool;
    }

    /// <summary>
    /// Deletes the file, so that the next Load starts from the table's values.
    /// </summary>
    public void ClearCache(){
        File.Delete(FilePath);
    }

    #endregion
}
