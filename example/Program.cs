using System;
using UnityEngine;

/// <summary>
/// Plays the engine's part: adds DataManager to a GameObject, whose Awake loads the game's data,
/// then prints what it loaded.
/// </summary>
public class Program
{
    public static void Main()
    {
        new GameObject().AddComponent<DataManager>();

        foreach (BikeRecord bike in BikeLineupManager.data.GetBikeArray())
            Console.WriteLine("Bike " + bike.ID + ": " + bike.BikeGarageRecord.DisplayName + (bike.IsLocked() ? ", locked" : ", unlocked"));
        foreach (AchievementRecord achievement in AchievementLineupManager.data.GetAchievements())
            Console.WriteLine("Achievement " + achievement.Name + ": " + achievement.Progress + " of " + achievement.Target);
    }
}
