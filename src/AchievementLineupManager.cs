public class AchievementLineupManager
{
    public static AchievementData data = new AchievementData();

    /// <summary>
    /// Registers the bike achievements, then reads their saved progress.
    /// </summary>
    public static void LoadAchievements()
    {
        // Unlock two bikes.
        data.AddAchievement(new AchievementRecord(AchievementType.BIKE_UNLOCKED, AchievementType.BIKE_UNLOCKED.ToString(), 2));
        // Unlock the bike at index 2 of the table.
        data.AddAchievement(new AchievementRecord(AchievementType.BIKE_UNLOCKED_SPECIFIC, AchievementType.BIKE_UNLOCKED_SPECIFIC.ToString(), 2));
        data.Load();
    }
}
