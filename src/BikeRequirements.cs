using UnityEngine;
using fgl.SimpleJSON;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// The achievements a bike asks for, read from the table's "TYPE-target;TYPE-target" column. Their
/// progress is saved to Bikes/Requirements[bikeType].moto.
/// </summary>
public class BikeRequirements {

    private int _id;
    private List<AchievementRecord> _requirements = new List<AchievementRecord>();

    private string FilePath { get { return DataManager.BikeCacheFilePath + "Requirements" + _id + ".moto"; } }

    /// <summary>
    /// A type that is no AchievementType or a target that is no number is logged and left out.
    /// </summary>
    public void AddRequirement(int place, int id, string type, string target){
        float targetNumber;
        if(!Enum.IsDefined(typeof(AchievementType), type.Trim()) || !float.TryParse(target.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out targetNumber)){
            Utils.LogError("Bike " + id + " at " + place + " has a wrong requirement: " + type + "-" + target);
            return;
        }
        _id = id;
        AchievementType achievementType = (AchievementType) Enum.Parse(typeof(AchievementType), type.Trim());
        _requirements.Add(new AchievementRecord(achievementType, achievementType.ToString(), targetNumber));
    }

    #region LOAD|SAVE

    public void Save(){
        Write(false);
    }

    /// <summary>
    /// Writes the file with progress zeroed and nothing claimed.
    /// </summary>
    public void ClearCache(){
        Write(true);
    }

    /// <summary>
    /// A missing or empty file is replaced by a Save; entries are matched by codename.
    /// </summary>
    public void Load(){
        if(_requirements.Count == 0)
            return;
        string contents = File.Exists(FilePath) ? File.ReadAllText(FilePath) : string.Empty;
        if(contents.Length == 0){
            Save();
            return;
        }
        JSONNode loadReq = JSON.Parse(contents);
        for(int i = 0; i < loadReq["info"].AsArray.Count; i++){
            int loadCodeName = loadReq["info"][i]["codename"].AsInt;
            foreach(AchievementRecord req in _requirements)
                if((int) req.Type == loadCodeName)
                    req.JSONLoad(loadReq["info"][i]);
        }
    }

    private void Write(bool clear){
        if(_requirements.Count == 0)
            return;
        JSONClass saveReq = new JSONClass();
        foreach(AchievementRecord req in _requirements)
            saveReq["info"][-1] = clear ? req.JSONClear() : req.JSONSave();
        Directory.CreateDirectory(DataManager.BikeCacheFilePath);
        File.WriteAllText(FilePath, saveReq.ToString());
    }

    #endregion
}
