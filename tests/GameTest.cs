/*
 * Gives xUnit tests a shared base that points the game's cache paths at a fresh temporary folder,
 * resets the static lineup data, popups and screen type, and then creates a DataManager component.
 * Dispose deletes that folder. Tests run one at a time because the state they reset is static.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the engine does, with its saved files in a temporary folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A new GUID for each instance keeps each test's files apart from those of other tests and
    /// earlier runs.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "bike-tests-" + Guid.NewGuid());

    protected GameTest()
    {
        DataManager.AchievementCacheFilePath = _folder + "/Achievements-Cache/";
        DataManager.BikeCacheFilePath = _folder + "/Bikes-Cache/";
        BikeLineupManager.data = new BikeData();
        AchievementLineupManager.data = new AchievementData();
        LevelLineupManager.data = new LevelData();
        UIManager.currentScreenType = GameScreenType.Other;
        UIManager.popups.Clear();
        new GameObject().AddComponent<DataManager>();
    }

    protected static BikeData Data { get { return BikeLineupManager.data; } }

    protected static AchievementData Achievements { get { return AchievementLineupManager.data; } }

    protected static string BikeFile(string name)
    {
        return DataManager.BikeCacheFilePath + name + ".moto";
    }

    protected static string AchievementFile()
    {
        return DataManager.AchievementCacheFilePath + "Achievements.moto";
    }

    public void Dispose()
    {
        // Directory.Delete throws on a missing folder, and a test that writes no files leaves
        // none.
        if (Directory.Exists(_folder))
            Directory.Delete(_folder, true);
    }
}
