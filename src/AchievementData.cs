/*
 * Keeps the set of achievement records keyed by their type's integer value, and saves their
 * progress and claimed state to one JSON file, Achievements.moto, in the achievement cache folder.
 * Records must be registered with AddAchievement before Load runs, because Load only copies saved
 * values into records that already exist. Progress changes go through UpdateAchievement and
 * RestoreFromBackup, and both write the whole file again after each change. ClearCache writes a
 * file with every record zeroed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using fgl.SimpleJSON;
using System.IO;
using System.Linq;

public class AchievementData
{

        /// <summary>
        /// Key is the integer value of the record's AchievementType, so there is at most one record
        /// per type.
        /// </summary>
        private Dictionary<int, AchievementRecord> _achievements = new Dictionary<int, AchievementRecord>();
        public int Length { get {return _achievements.Count;}}
        
        
        #region READWRITE

        public AchievementRecord[] GetAchievements(){
            return _achievements.Values.ToArray();
        }

        public AchievementRecord[] GetOrderedAchievements(){
            // Sorts ascending by Percentage. Started records closest to done come first, and a
            // completed but unclaimed record scores 0. Untouched records follow at 1000, then
            // claimed ones at 2000.
            return _achievements.Values.OrderBy(go => go.Percentage).ToArray();
        }

        public void AddAchievement(AchievementRecord ach){
            // Only a type not yet present is stored. A second record of the same type is rejected
            // with a log message, and the first one is kept.
            if(!TypeInRange(ach.Type))
                _achievements[(int) ach.Type] = ach;
            else
                Utils.LogError("already added --- "+ach.Type);
        }

        public bool TryGetValue(AchievementType type, out AchievementRecord value)
        {
            if(TypeInRange(type))
            {
                value = _achievements[(int) type];
                return true;
            }
            value = null;
            return false;
        }
		
		public AchievementRecord GetAchievement(AchievementType type){
            if(!TypeInRange(type))
                return null;
            return _achievements[(int) type];
		}

		public int CountClaimedAchievements()
        {
            int count = 0;
	        foreach (var achievement in _achievements.Values)
	        {
	            if (achievement.Claimed) count++;
	        }

	        return count;
        }

        public int CountCompletedAchievements() {
            int count = 0;
            foreach (var achievement in _achievements.Values) {
                if (achievement.Done)
                    count++;
            }

            return count;
        }

        public int CountUnclaimedAchievements()
        {
            int progressDone = 0;

	        foreach (var achievement in _achievements.Values)
	        {
	            // Reads the live progress and target rather than Done, so a record restored with
	            // full progress counts here even though restoring does not set Done.
	            if (achievement.Progress >= achievement.Target && !achievement.Claimed)
                {
                    progressDone++;
                }
	        }

            return progressDone;
        }

        /// <summary>
        /// BIKE_UNLOCKED_SPECIFIC is completed only when value equals its target; any other type
        /// adds value to its progress. Records not registered or already done are left alone.
        /// </summary>
        public void UpdateAchievement(AchievementType type, int value)
        {
            AchievementRecord achievement = GetAchievement(type);
            if (achievement == null || achievement.Done) return;

            // Example: with target 5, BIKE_UNLOCKED_SPECIFIC with value 5 adds the full target and
            // completes the record, while value 3 changes nothing. Any other type with value 3
            // adds 3 to progress.
            if (type != AchievementType.BIKE_UNLOCKED_SPECIFIC)
                achievement.AddProgress(value);
            else if (value == achievement.Target)
                achievement.AddProgress(achievement.Target);
            // The file is written on every call that reaches this point, even when the value did
            // not match and nothing changed.
            Save();
        }

        /// <summary>
        /// Both overloads only test whether a record of that type was registered; no numeric range
        /// is checked.
        /// </summary>
        private bool TypeInRange(AchievementType type)
        {
            return _achievements.ContainsKey((int) type);
        }

        private bool TypeInRange(int type)
        {
            return _achievements.ContainsKey(type);
        }

        public void RestoreFromBackup(IEnumerable<AchievementRecord> achievements)
        {
            foreach (var achievement in achievements)
            {
                AchievementRecord dataAchievement = GetAchievement(achievement.Type);
                // Backup entries for types with no registered record are skipped.
                if (dataAchievement == null) continue;

                dataAchievement.UpdateFromRestore(achievement);
                // Writes the whole file once per restored record.
                Save();
            }
        }

        #endregion

        
        #region LOAD|SAVE

        /// <summary>
        /// Writes every registered record with progress 0 and claimed false. The records in memory
        /// keep their values, so a later Save writes them back.
        /// </summary>
        public void ClearCache()
		{
		    try
		    {
		        JSONClass saveAchieve = new JSONClass();

			    if ( !Directory.Exists(DataManager.AchievementCacheFilePath) )
				{ 
					Utils.Log("File Doesnt exist, create Achievements-Cache folder");
					Directory.CreateDirectory(DataManager.AchievementCacheFilePath);
				} 
			    
			    foreach(AchievementRecord ach in _achievements.Values)
			    {
			        // In SimpleJSON an index of -1 appends, so each non-null record becomes the
			        // next element of the info array.
			        if (ach != null)
			            saveAchieve["info"][-1] = ach.JSONClear();
			    }
			    string contents = saveAchieve.ToString();
			    
			    // The folder path is joined directly with the file name, so the file lands inside
			    // the folder only when the path ends with a separator.
			    File.WriteAllText(DataManager.AchievementCacheFilePath+"Achievements.moto", contents);
		    }
		    catch (Exception ex)
		    {
                Utils.LogError("Saving cache for Achievements Error: "+ ex);
            }
		}


        /// <summary>
        /// Same layout as ClearCache, but with each record's current progress and claimed flag.
        /// Exceptions are logged, not thrown.
        /// </summary>
        public void Save()
        {
            try
            {
                JSONClass saveAchieve = new JSONClass();

                if (!Directory.Exists(DataManager.AchievementCacheFilePath))
                {
                    Utils.Log("File Doesnt exist, create Achievements-Cache folder");
                    Directory.CreateDirectory(DataManager.AchievementCacheFilePath);
                }

                foreach (AchievementRecord ach in _achievements.Values)
                {
                    if (ach != null)
                        saveAchieve["info"][-1] = ach.JSONSave();
                }
                string contents = saveAchieve.ToString();

                File.WriteAllText(DataManager.AchievementCacheFilePath + "Achievements.moto", contents);
            }
            catch (Exception ex)
            {
                Utils.LogError(" Saving cache for Achievements Error: " + ex);
            }
        }

        public void Load(){
			JSONNode loadAchieve;

		    try
		    {
		        if (!Directory.Exists(DataManager.AchievementCacheFilePath))
		        {
		            Utils.Log("File Doesnt exist, create Bikes-Cache folder");
		            Directory.CreateDirectory(DataManager.AchievementCacheFilePath);
		        }
		        
		        // A missing file is created empty and then overwritten by Save with the current
		        // in-memory state.
		        if( !File.Exists(DataManager.AchievementCacheFilePath + @"Achievements.moto") ){
					File.WriteAllText(DataManager.AchievementCacheFilePath+@"Achievements.moto", string.Empty);
					
					if(Debug.isDebugBuild)
						Utils.LogError("Nav Achievements.moto faila, nelasam!");
					Save();
					return;
				}
			  
				string contents = File.ReadAllText(DataManager.AchievementCacheFilePath+@"Achievements.moto");
				
				// An empty file is handled the same way as a missing one.
				if(contents.Length == 0){
					Save();
					return;
				}
				
				loadAchieve = JSON.Parse(contents);

			    // Each entry's codename selects the record, and unknown codenames are ignored.
			    // Entries are applied in file order, so with a duplicated codename the later
			    // values win.
			    for (int i = 0; i < loadAchieve["info"].AsArray.Count; i++)
			    {
			        int loadCodeName = loadAchieve["info"][i]["codename"].AsInt;

			        if (TypeInRange(loadCodeName))
			            _achievements[loadCodeName].JSONLoad(loadAchieve["info"][i]);
			    }
		    }
		    catch (Exception ex)
		    {
                // Read or parse failures are logged and leave records with whatever was already
                // applied.
                Utils.LogError("Loading cache for Achievements Error: " + ex);
            }
		}

        #endregion

}
