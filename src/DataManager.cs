/*
 * Startup loader: Awake builds the bikes from the table, reads each bike's saved state and
 * requirements, and then registers and loads the achievements. Both cache folders sit under
 * persistentDataPath unless a path is set.
 */
using UnityEngine;

/// <summary>
/// The class that Unity calls: its Awake loads the game's data.
/// </summary>
public class DataManager : MonoBehaviour
{
    private static string _achievementCacheFilePath;
    private static string _bikeCacheFilePath;

    public static string AchievementCacheFilePath {
        // Setting the path back to null returns to the default folder.
        get { return _achievementCacheFilePath ?? Application.persistentDataPath + "/Achievements-Cache/"; }
        set { _achievementCacheFilePath = value; }
    }

    public static string BikeCacheFilePath {
        get { return _bikeCacheFilePath ?? Application.persistentDataPath + "/Bikes-Cache/"; }
        set { _bikeCacheFilePath = value; }
    }

    void Awake()
    {
        BikeLineupManager.data.LoadBikes();
        BikeLineupManager.data.Load();
        for(int i = 0; i < BikeLineupManager.data.Length; i++)
            BikeLineupManager.data.LoadAchievement(i);
        AchievementLineupManager.LoadAchievements();
    }
}
