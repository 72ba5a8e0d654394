/*
 * Holds the bike lineup read from the Bikes/bikes text resource, tracks the selected bike and
 * offers lookups by array position or by ID. LoadBikes must run before the other members, since
 * most of them iterate or index the bike array. Each table row becomes a BikeRecord with garage,
 * prefab, requirement and feature data. Saved per-bike state is read and written by the records
 * themselves through Load, Save and ClearCache here. Unlocking a bike updates the achievement data
 * and may queue an unlock popup.
 */
using UnityEngine;
using fgl.SimpleJSON;
using System;
using System.Linq;
using System.Collections.Generic;

public class BikeData {
        
        public string DefaultBikePrefabName = "Regular_motox";
        public string DefaultCharacterPrefabName = "Motoxrider";
        public string DefaultRagdollPrefabName = "MainRagdoll";

        /// <summary>
        /// Maps each header name to its column index while the table is read; it is null between
        /// reads.
        /// </summary>
        private Dictionary<string, int> _csvHeader = new Dictionary<string, int>();
        private BikeRecord _selectedBike;
        private BikeRecord[] _bikes;
        
        public int Length{
            get{
                return _bikes.Length;
            }
        }

        public void LoadBikes()
        {
            GetFreshBikesFromCSV(); 
        }
        
        #region GETTERS
        
        
        public BikeRecord GetSelected(){
            // Returns null when there are no bikes, and the first bike when none was chosen yet.
            if(Length == 0) return null;
            if(_selectedBike == null)
                return _bikes[0];
            return _selectedBike;
		
        }
        
        public void SetSelectedByBike(BikeRecord bike) {
            _selectedBike = bike;
        }

        /// <summary>
        /// Out-of-range indices are ignored and keep the current selection.
        /// </summary>
        public void SetSelected(int index){
            if(IndexWithinRange(index))
                _selectedBike = _bikes[index];
        }

        /// <summary>
        /// Selects the first bike with that ID; an unknown ID keeps the current selection.
        /// </summary>
        public void SetSelectedByID(int ID) {
            foreach (var bike in _bikes)
            {
                if (bike.ID == ID)
                {
                    _selectedBike = bike;
                    break;
                }
            }
        }

        public bool GetBikeByID(int ID, out BikeRecord Sbike) {            

            foreach (var bike in _bikes)
            {
                if(bike.ID == ID)
                {
                    Utils.Log("Found bike by ID! " + ID);
                    Sbike = bike;
                    return true;
                }
            }
            Sbike = null;
            return false;
        }

        public BikeRecord GetBikeByID(int ID) {
            foreach (var bike in _bikes)
            {
                if (bike.ID == ID)
                {
                    return bike;
                }
            }
            // A miss gives a new empty BikeRecord rather than null, unlike the out overload above.
            return new BikeRecord();
        }

        public int GetBikePosByID(int ID) {
            int i = 0;
            foreach (var bike in _bikes)
            {
                if (bike.ID == ID)
                {
                    return i;
                }
                i++;
            }
            // When no bike matches, the result equals the number of bikes, one past the last
            // index. For example, with 7 bikes an unknown ID returns 7.
            return i;
        }


        public int GetSelectedIndex(){
            if(_selectedBike != null){
                for(int i = 0; i < _bikes.Length; i++)
                    if(_bikes[i] == _selectedBike)
                        return i;
            }
            // Returns 0 both for no selection and for a selection not found in the current array,
            // so 0 does not prove the first bike is selected.
            return 0;
        }
        
        public int GetBikeIndex(BikeRecord bike){
            if(bike != null){
                for(int i = 0; i < _bikes.Length; i++)
                    if(_bikes[i] == bike)
                        return i;
            }
            return 0;
        }

        public BikeRecord GetJustUnlockedBike(){
            return _bikes.FirstOrDefault(bike => {return bike.IsJustUnlocked();});
        }

        public BikeRecord[] GetBikeArray()
        {
            // Returns the internal array itself, so changes made by callers affect this lineup.
            return _bikes;
        }

        public float GetUnlockedBikeCount()
        {
            float counter = 0;
            foreach (var bike in _bikes)
            {
                if (!bike.IsLocked())
                    counter+= 1;
            }
            return counter;
        }
        public void ChangeBikeLock(bool value, int index)
        {
            // Achievements and the popup follow only when setLock returns true.
            // BIKE_UNLOCKED_SPECIFIC gets the array index, which completes that achievement only
            // when the index equals its target.
            if(GetBike(index).setLock(value)) {
                AchievementLineupManager.data.UpdateAchievement(AchievementType.BIKE_UNLOCKED, 1);
                AchievementLineupManager.data.UpdateAchievement(AchievementType.BIKE_UNLOCKED_SPECIFIC, index);
                // Counts through the shared static lineup rather than this instance.
                var allBikes = BikeLineupManager.data.GetBikeArray();
                int counter = 0;
                foreach(var b in allBikes)
                {
                    if (b.IsJustUnlocked())
                        counter++;
                }

                // The popup is queued only outside the garage screen and while fewer than two
                // bikes report just unlocked.
                if (UIManager.currentScreenType != GameScreenType.Garage && counter < 2)
                {
                    Popup popup = new Popup()
                    {
                        Prefab = PopupType.PopupBikeUnlocked.ToString(),
                        Type = PopupType.PopupBikeUnlocked,
                        ScreenType = GameScreenType.Garage,
                        priority = PopupPriority.MEDIUM
                    };


                    UIManager.AddPopup(popup);
                }
            }

        }

        public void ChangeBikeLockToUsed(int index)
        {
            GetBike(index).JustUsed();
            
        }

        public BikeRecord GetBike(int index){
            if(IndexWithinRange(index))
				return _bikes[index];
			// An out-of-range index gives a new empty BikeRecord, and the lock methods above then
			// act on that.
			return new BikeRecord();
		}
		
		public bool CheckIfAllUnlocked(){
			return _bikes.All(bike => !bike.IsLocked());
		}
		
		public BikeGarageRecord GetGarageRecord(int index){
			if(IndexWithinRange(index))
				return _bikes[index].BikeGarageRecord;
			return new BikeGarageRecord();
		}
		
		public BikePrefabRecord GetPrefabRecord(int index){
			if(IndexWithinRange(index))
				return _bikes[index].BikePrefabRecord;
			return new BikePrefabRecord();
		}

        public Sprite GetBikeImageByID(int ID)
        {
            foreach (var bike in _bikes)
            {
                if (ID == bike.ID)
                    return bike.BikeGarageRecord.GetGarageImageSprite();
            }
            return null;
        }
        

        #endregion

        #region CSV

        // Funkcija, kas no csv nodabuu visu infu
        private void GetFreshBikesFromCSV()
        {
            _csvHeader = new Dictionary<string, int>();
            // Rows are separated by '\n' and cells by '|'. Row 0 is the header, row 1 is skipped,
            // and the last element after the split is skipped too.
            string data = Resources.Load<TextAsset>("Bikes/bikes").text;
            string[] records = data.Split('\n');

            // Example: a text whose split gives 10 elements yields rows 2 to 8, so 7 bikes at
            // places 0 to 6. Fewer than 3 elements makes this size negative, and the allocation
            // throws.
            _bikes = new BikeRecord[(records.Length - 3)];

            CSVHeaderRead(records[0]);

            for(int i = 2; i < records.Length-1; i++){
                CSVLineToBike(i - 2, records[i]);
            }
            
            _csvHeader.Clear();
            // The header map is dropped afterwards and made afresh when the next read starts.
            _csvHeader = null;
        }


        

        private void CSVLineToBike(int place, string bikeCSV){

            string[] infoSplit = bikeCSV.Split('|');
            // Rows with fewer cells than named headers are skipped, leaving that array slot null.
            if(infoSplit.Length < _csvHeader.Count) return;
            int id = -1;
			int priceNumber = 0;
            int intLocked = 1;
			
            BikeGarageRecord garageRecord = null;
            BikePrefabRecord prefabRecord = null;
            BikeRequirements requirements = null;
            bool isLocked = true;

            // TryParse writes 0 on failure, so a bad ID or price becomes 0. A bad Locked cell also
            // becomes 0, which means unlocked; only exactly 1 locks the bike.
            Int32.TryParse(infoSplit[_csvHeader["ID"]].Trim(), out id);
            Int32.TryParse(infoSplit[_csvHeader["Price"]].Trim(), out priceNumber);
            Int32.TryParse(infoSplit[_csvHeader["Locked"]].Trim(), out intLocked);
            isLocked = intLocked == 1;
            
            
            garageRecord = new BikeGarageRecord(){
                DisplayName = infoSplit[_csvHeader["DisplayName"]].Trim(),
                Description = Lang.Get(infoSplit[_csvHeader["Description"]].Trim()),
                Icon = infoSplit[_csvHeader["Icon"]].Trim(),
                GarageImage = infoSplit[_csvHeader["GarageImage"]].Trim()
            };
            
            prefabRecord = new BikePrefabRecord(){
                BikePrefabName = infoSplit[_csvHeader["BikePrefabName"]].Trim(),
                CharacterPrefabName = infoSplit[_csvHeader["CharacterPrefabName"]].Trim(),
                RagdollPrefabName = infoSplit[_csvHeader["RagdollPrefabName"]].Trim()
            };
            
			requirements = new BikeRequirements();

            // Requirements is the only optional column. Every other column looked up in this
            // method must be in the header, or the dictionary indexer throws.
            if(_csvHeader.ContainsKey("Requirements")){
                string requirementsFull = infoSplit[_csvHeader["Requirements"]].Trim();
                if(requirementsFull != string.Empty){
                    // Format is pairs joined by ';' with '-' between the two parts. For example,
                    // "3-500;7-2" gives two calls, with ("3","500") and ("7","2"). Pieces without
                    // a '-' are skipped, and parts after the second are ignored.
                    string[] requirementSplit = requirementsFull.Split(';');
                    foreach(string reqStr in requirementSplit){
                        string[] valueStrings = reqStr.Split('-');
                        if(valueStrings.Length >= 2)
                            requirements.AddRequirement(place, id, valueStrings[0], valueStrings[1]);
                    }
                }
			}
			
			BikeRecord bikeRecord = new BikeRecord();
			
			// Features are filled only after CreateBikeRecord succeeds. A failed record is logged,
			// and its slot stays null.
			if(bikeRecord.CreateBikeRecord(id, garageRecord, prefabRecord, requirements, isLocked, priceNumber)){
				
				BikeFeatures features = bikeRecord.Features;

                features.SetMpWinBonus(infoSplit[_csvHeader["MPWinBonus"]].Trim());
                features.SetMagnet(infoSplit[_csvHeader["Magnet"]].Trim());
                features.SetCoinsForFlips(infoSplit[_csvHeader["CoinsForFlips"]].Trim());
                features.SetCoinsInBonus(infoSplit[_csvHeader["CoinsInBonus"]].Trim());
                features.SetBonusSpin(infoSplit[_csvHeader["ExtraSpin"]].Trim());
                features.SetCoinsInMp(infoSplit[_csvHeader["CoinsInMP"]].Trim());
                features.SetCoinsInSp(infoSplit[_csvHeader["CoinsInSP"]].Trim());
                features.SetMpRestarts(infoSplit[_csvHeader["MPRestarts"]].Trim());
                features.SetInvicibility(infoSplit[_csvHeader["Invicibility"]].Trim());

				_bikes[place] = bikeRecord;
			}else{
				Utils.LogError("BikeType " + id + " is not set up correctly!");
			}
        }
        
        private void CSVHeaderRead(string headerCSV){
            _csvHeader.Clear();
            // Header cells are trimmed and blank ones skipped, but each keeps its cell position so
            // data columns line up. A repeated name makes Dictionary.Add throw.
            string[] headers = headerCSV.Split('|');
            for(int i = 0; i < headers.Length; i++)
                if(headers[i].Trim(' ') != string.Empty)
                    _csvHeader.Add(headers[i].Trim(), i);
        }

        #endregion
        
        #region LOAD|SAVE

        public BikeRecord GetPreferedBikeByLevel() {
            // Treats PreferredBikeID minus one as an array position, so it relies on IDs starting
            // at 1 in table order.
            int bikeId = LevelLineupManager.data.SelectedRecord.PreferredBikeID-1;
            
            if(_selectedBike == null)
                return null;

            
            // Example: preferred ID 3 with selected ID 1 returns the bike at index 2. A preferred
            // ID of 0, or the selected bike's own ID, returns null, as does having no explicit
            // selection.
            if(bikeId != _selectedBike.ID -1 && bikeId > -1)
                return _bikes[bikeId];
            
            return null;
        }

        public void RestoreFromBackup(List<BikeRecord> bikes)
        {
            // Matches backup bikes by ID and saves each matched record right away; backup bikes
            // with no match are ignored.
            foreach (var bike in bikes)
            {
                foreach (var lineupBike in _bikes)
                {
                    if (lineupBike.ID == bike.ID)
                    {
                        lineupBike.UpdateFromRestore(bike);
                        lineupBike.Save();
                        break;
                    }

                }
            }
        }
        
        public void ClearCache(){
            foreach (BikeRecord sBike in _bikes){
                try{
                    sBike.ClearCache();
                }catch(Exception e){
                    Utils.LogError("ClearCache() BikeData -> BikeRecord nespeej ielaadeed JSONu; meegjini izdzeest appu vai Bikes/[bikeType].moto failu - tas paliidz 99% gadiijumu!\ne:"+e);
                }
            }
            // After clearing, the whole lineup is rebuilt from the table through the shared static
            // instance, replacing its bike array.
            BikeLineupManager.data.LoadBikes(); 
        }
        
        public void Save(){
            // Only the selected bike is saved, and nothing is written unless one was chosen
            // explicitly.
            if(_selectedBike != null){
                try{
                    _selectedBike.Save();
                }catch(Exception e){
                    Utils.LogError("Save() BikeData -> BikeRecord nespeej ielaadeed JSONu; meegjini izdzeest appu vai Bikes/[bikeType].moto failu - tas paliidz 99% gadiijumu!\ne:"+e);
                } 
            }
        }
		
		public void Load() {
            // Each bike loads separately, so a failing record is logged and the rest still load.
            foreach(BikeRecord sBike in _bikes){
                try{
                    sBike.Load();
                }
                catch(Exception e)
                {
                    Utils.LogError("Load() BikeData -> BikeRecord nespej ieladed JSONu; "+e);
                }
            }
        }

        private bool IndexWithinRange(int index){
            if( index < _bikes.Length && index >= 0){
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// This and the next two methods act on the requirements of the bike at a valid index and
        /// do nothing otherwise.
        /// </summary>
        public void ClearAchievment(int index) {
            if(IndexWithinRange(index))
                _bikes[index].Requirements.ClearCache();
        }
        
        public void SaveAchievement(int index) {
            if(IndexWithinRange(index))
                _bikes[index].Requirements.Save();
        }
        
        public void LoadAchievement(int index) {
			if(IndexWithinRange(index))
				_bikes[index].Requirements.Load();
        }
        
		#endregion
}
