/*
 * Checks the achievement list and its records against the two achievements that LoadAchievements
 * registers: BIKE_UNLOCKED with target 2, and BIKE_UNLOCKED_SPECIFIC, which waits for the bike at
 * index 2. The tests expect a repeated type to be refused, and ordering and counts to follow
 * progress and claims. They expect progress to stop at the target and be written to the
 * achievement file. Saved progress should survive a reload, a clear and a restore from backup.
 */
using System.IO;
using fgl.SimpleJSON;
using Xunit;

public class AchievementTests : GameTest
{
    /// <summary>
    /// Looked up on every read rather than kept, so after the lineup's data is replaced these give
    /// the new list's records.
    /// </summary>
    private static AchievementRecord Unlocked { get { return Achievements.GetAchievement(AchievementType.BIKE_UNLOCKED); } }

    private static AchievementRecord Specific { get { return Achievements.GetAchievement(AchievementType.BIKE_UNLOCKED_SPECIFIC); } }

    [Fact]
    public void AchievementListRefusesARepeatedType()
    {
        AchievementRecord first = Unlocked;
        // A second BIKE_UNLOCKED with target 9 must be ignored: the count stays 2 and the first
        // record stays in place.
        Achievements.AddAchievement(new AchievementRecord(AchievementType.BIKE_UNLOCKED, "BIKE_UNLOCKED", 9));
        Assert.Equal(2, Achievements.Length);
        Assert.Equal(2, Achievements.GetAchievements().Length);
        Assert.Same(first, Unlocked);
        AchievementRecord record;
        Assert.True(Achievements.TryGetValue(AchievementType.BIKE_UNLOCKED_SPECIFIC, out record));
        Assert.Same(Specific, record);

        // An empty list is expected to give false and a null record rather than throw.
        AchievementData empty = new AchievementData();
        Assert.False(empty.TryGetValue(AchievementType.BIKE_UNLOCKED, out record));
        Assert.Null(record);
        Assert.Null(empty.GetAchievement(AchievementType.BIKE_UNLOCKED));
    }

    [Fact]
    public void OrderAndCountsFollowProgressAndClaims()
    {
        // One point of progress is expected to put BIKE_UNLOCKED_SPECIFIC ahead of the untouched
        // BIKE_UNLOCKED; once it is claimed, it moves behind it.
        Specific.AddProgress(1);
        Assert.Equal(new[] { Specific, Unlocked }, Achievements.GetOrderedAchievements());
        Specific.SetClaimed(true);
        Assert.Equal(new[] { Unlocked, Specific }, Achievements.GetOrderedAchievements());
        // Claimed and completed are counted apart: the claimed record is at 1 of 2, so none is
        // completed yet.
        Assert.Equal(1, Achievements.CountClaimedAchievements());
        Assert.Equal(0, Achievements.CountCompletedAchievements());

        // Reaching the target of 2 makes BIKE_UNLOCKED completed and unclaimed, until it too is
        // claimed.
        Unlocked.AddProgress(2);
        Assert.Equal(1, Achievements.CountCompletedAchievements());
        Assert.Equal(1, Achievements.CountUnclaimedAchievements());
        Unlocked.SetClaimed(true);
        Assert.Equal(0, Achievements.CountUnclaimedAchievements());
        Assert.Equal(2, Achievements.CountClaimedAchievements());
    }

    [Fact]
    public void ProgressReachesTheTargetAndIsSaved()
    {
        AchievementRecord record = new AchievementRecord(AchievementType.BIKE_UNLOCKED, "BIKE_UNLOCKED", 4);
        // The percentage is expected to read 1000 before any progress, 25 at 3 of 4, and 2000 once
        // claimed.
        Assert.Equal(1000, record.Percentage);
        Assert.False(record.AddProgress(3));
        Assert.Equal(25, record.Percentage);
        Assert.False(record.Done);
        // Adding 3 more to 3 overshoots: AddProgress reports completion with true, and progress
        // stops at the target of 4.
        Assert.True(record.AddProgress(3));
        Assert.Equal(4, record.Progress);
        Assert.True(record.Done);
        record.SetClaimed(true);
        Assert.Equal(2000, record.Percentage);

        // An update made through the list saves it, so the achievement file holds the new
        // progress.
        Achievements.UpdateAchievement(AchievementType.BIKE_UNLOCKED, 1);
        Assert.Equal(1, Unlocked.Progress);
        Assert.Contains("\"Progress\":1,", File.ReadAllText(AchievementFile()));
    }

    [Fact]
    public void UpdateAchievementPassesOverOtherIndexesDoneAndUnknownRecords()
    {
        // BIKE_UNLOCKED_SPECIFIC counts only index 2, so an update with 1 leaves it at 0 and one
        // with 2 completes it.
        Achievements.UpdateAchievement(AchievementType.BIKE_UNLOCKED_SPECIFIC, 1);
        Assert.Equal(0, Specific.Progress);
        Achievements.UpdateAchievement(AchievementType.BIKE_UNLOCKED_SPECIFIC, 2);
        Assert.True(Specific.Done);

        // With the file deleted, an update of a done record and an update on an empty list must
        // both leave the file unwritten.
        File.Delete(AchievementFile());
        Achievements.UpdateAchievement(AchievementType.BIKE_UNLOCKED_SPECIFIC, 2);
        new AchievementData().UpdateAchievement(AchievementType.BIKE_UNLOCKED, 1);
        Assert.False(File.Exists(AchievementFile()));
    }

    [Fact]
    public void SavedAchievementsAreLoadedClearedAndRestored()
    {
        // Progress saved by one list is read back by a fresh list through LoadAchievements.
        Achievements.UpdateAchievement(AchievementType.BIKE_UNLOCKED, 1);
        AchievementLineupManager.data = new AchievementData();
        AchievementLineupManager.LoadAchievements();
        Assert.Equal(1, Unlocked.Progress);

        // ClearCache resets only the saved file: the live record keeps 1, and only a reload shows
        // 0.
        Achievements.ClearCache();
        Assert.Equal(1, Unlocked.Progress);
        AchievementLineupManager.data = new AchievementData();
        AchievementLineupManager.LoadAchievements();
        Assert.Equal(0, Unlocked.Progress);

        // The clone is independent of the live record, so changing it leaves Unlocked at 0 until
        // the restore, which also saves the file.
        AchievementRecord backup = (AchievementRecord) Unlocked.Clone();
        backup.AddProgress(2);
        backup.SetClaimed(true);
        Assert.Equal(0, Unlocked.Progress);
        Achievements.RestoreFromBackup(new[] { backup });
        Assert.Equal(2, Unlocked.Progress);
        Assert.True(Unlocked.Claimed);
        Assert.Contains("\"Progress\":2,\"Claimed\":true", File.ReadAllText(AchievementFile()));

        // A record filled by UpdateFromRestore takes progress and claim from the backup JSON, yet
        // Done is expected to stay false at 2 of 2.
        AchievementRecord other = new AchievementRecord(AchievementType.BIKE_UNLOCKED, "BIKE_UNLOCKED", 2);
        other.UpdateFromRestore(JSON.Parse(Unlocked.BackupJSONString().ToString()));
        Assert.Equal(2, other.Progress);
        Assert.True(other.Claimed);
        Assert.False(other.Done);
    }

    [Fact]
    public void LoadAndRestorePassOverUnknownTypes()
    {
        AchievementData data = new AchievementData();
        data.AddAchievement(new AchievementRecord(AchievementType.BIKE_UNLOCKED, "BIKE_UNLOCKED", 2));
        // Entries are matched by codename: 7 matches no registered type and is passed over, while
        // 0, the first enum member BIKE_UNLOCKED, is loaded.
        File.WriteAllText(AchievementFile(), "{\"info\":[{\"codename\":7,\"Progress\":1},{\"codename\":0,\"Progress\":1}]}");
        data.Load();
        Assert.Equal(1, data.GetAchievement(AchievementType.BIKE_UNLOCKED).Progress);

        // Restoring a backup of a type the list lacks adds nothing.
        data.RestoreFromBackup(new[] { Specific });
        Assert.Null(data.GetAchievement(AchievementType.BIKE_UNLOCKED_SPECIFIC));
    }

    [Fact]
    public void LangGivesAchievementNamesAndBikeDescriptions()
    {
        // Names and descriptions come from Lang/English.
        Assert.Equal("Unlock 2 bikes", Unlocked.Name);
        Assert.Equal("The first bike: steady and forgiving.", BikeLineupManager.data.GetBike(0).BikeGarageRecord.Description);
        Assert.Equal("No:Such:Key", Lang.Get("No:Such:Key"));
    }
}
