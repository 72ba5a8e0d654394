/*
 * Holds one achievement: fixed data from the constructor (type, localized name, target, rewards)
 * plus mutable progress, completion and claimed state. Progress grows through AddProgress, which
 * clamps it to the target and sets Done. The JSON methods write and read progress and the claimed
 * flag under codename, the type's integer value.
 */
using UnityEngine;
using fgl.SimpleJSON;

public class AchievementRecord {
		
		private AchievementType _type;
		private string _name;
		/// <summary>
		/// Set only from the constructor's progress argument. It is separate from _progress, which
		/// starts at 0.
		/// </summary>
		private int _progressDisplay;
		private bool _mp;
		private int _rewardCoins;
		private int _rewardPoints;
    
		private bool _done;
		private bool _claimed;
	
		private float _progress;
		private float _target;
    public AchievementRecord(AchievementType type, string name, float target, int rewardCoins=100, int rewardPoints=10,  bool mp=false, int progress =0){
			
			_type = type;
			// Localized text with every |param| marker replaced by the target; for example, target
			// 10 puts 10 in the name.
			_name = Lang.Get("Achievement:Name:"+name).Replace("|param|",target+"");
			_target = target;
			_progressDisplay = progress;
			_rewardCoins = rewardCoins;
			_rewardPoints = rewardPoints;
			_mp = mp;
		}
		
		#region PROPERTIES
			public AchievementType Type {get{return _type;}}
			public string Name { get { return _name; } }
			public int ProgressDisplay { get { return _progressDisplay; } }
			public bool MP { get { return _mp; } }
			public int RewardCoins { get { return _rewardCoins; } }
			public int RewardPoints { get { return _rewardPoints; } }
			
			public bool Done {get{return _done;}}
			public bool Claimed {get{return _claimed;}}
			
			public float Progress {get{return _progress;}}
			/// <summary>
			/// Sort key for GetOrderedAchievements: 100 minus percent done, with the percent capped
			/// at 100. Example: progress 3 of target 4 is 75%, giving 25. A claimed record gives
			/// 2000, and one with no progress gives 1000. The setter ignores its value.
			/// </summary>
			public float Percentage {
                get
                {
                    if (Claimed) return 2000;

                    if (Progress > 0)
                    {
                        float per = (Progress / Target)*100;
                        if (per > 100)
                            per = 100;
                        return 100 - per;
                    }
                    return 1000;
                }
                set { }
            }
            public float Target { get { return _target; } }

		#endregion

	#region PROGRESS

		public void SetClaimed(bool value){
			_claimed = value;
		}

		// Pievieno jaunu vertibu
		public bool AddProgress(float value){
			
			_progress+=value;
			
			// Once the sum reaches the target, the record is done and progress is clamped. For
			// example, 4 + 3 with target 5 stores 5 and returns true.
			if(_progress >= _target){
				_done = true;
				_progress = _target;
				return true;
			} 

			return false;

		}

		#endregion

    #region READWRITE

    // Funkcija, kas atgreiz JsonStrings
    public JSONClass JSONClear()
		{
			// Same shape as JSONSave but with zeroed progress and claimed false;
			// AchievementData.ClearCache writes these.
			JSONClass json=new JSONClass();

			json["codename"].AsInt = (int)Type;
			json["name"] = Type.ToString();
			json["Progress"].AsFloat = 0;
			json["Claimed"].AsBool = false;
			return json;
		}

    // Funkcija, kas atgreiz JsonStrings
    public JSONClass JSONSave()
		{
			JSONClass json=new JSONClass();
			
			json["codename"].AsInt = (int)Type;
			json["name"] = Type.ToString();
			json["Progress"].AsFloat = Progress;
			json["Claimed"].AsBool = Claimed;
			return json;
		}

		public void JSONLoad(JSONNode N)
		{
			// Done is set from the loaded numbers but never cleared here, so a record that was
			// already done stays done.
			_progress = N["Progress"].AsFloat;
			_claimed = N["Claimed"].AsBool;

			if(Progress >= Target)
				_done = true;


		}

		public JSONClass BackupJSONString()
		{
			JSONClass json=new JSONClass();
			json["Progress"].AsFloat = Progress;
			json["Claimed"].AsBool = Claimed;
			return json;
		}
	
        // izveido kluuns Achievementam
		public object Clone()
		{
			// MemberwiseClone returns a shallow copy of all fields.
			return this.MemberwiseClone();
		}

        public void UpdateFromRestore(JSONNode N)
        {
            // Unlike JSONLoad, both restore overloads leave Done as it was.
            _progress = N["Progress"].AsFloat;
            _claimed = N["Claimed"].AsBool;
        }

        public void UpdateFromRestore(AchievementRecord achievement)
        {

            _progress = achievement.Progress;
            _claimed = achievement.Claimed;
        }


        #endregion

    }
