/*
 * Checks the bike table read from Resources/Bikes/bikes.txt and the state saved for it. It covers
 * how the columns fill bike records, which rows are skipped, and lookup by ID and index. It also
 * covers selection, unlocking with its effects on achievements and the popup queue, perks,
 * sprites, and the level's preferred bike. Last come the save, load, clear and restore of the bike
 * and requirement files. The tests expect three bikes with IDs 1 to 3; only the first starts
 * unlocked, and only the second carries requirements.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using fgl.SimpleJSON;
using Xunit;

public class BikeTests : GameTest
{
    [Fact]
    public void StartLoadsBikesTheirStateRequirementsAndAchievements()
    {
        // Startup writes a state file for each bike but a requirements file only for bike 2, since
        // BikeRequirements writes nothing when it holds no entries.
        Assert.Equal(3, Data.Length);
        Assert.Equal(2, Achievements.Length);
        foreach (string name in new[] { "1", "2", "3", "Requirements2" })
            Assert.True(File.Exists(BikeFile(name)), name);
        Assert.True(File.Exists(AchievementFile()));
    }

    [Fact]
    public void TableColumnsGoIntoBikeRecords()
    {
        BikeRecord first = Data.GetBike(0);
        BikeRecord second = Data.GetBike(1);
        // IDs are 1-based while GetBike takes a 0-based index, so index 1 is bike 2.
        Assert.Equal(new[] { 1, 2, 3 }, Array.ConvertAll(Data.GetBikeArray(), bike => bike.ID));
        Assert.False(first.IsLocked());
        Assert.True(second.IsLocked());
        Assert.Equal("Chopper", second.BikeGarageRecord.DisplayName);
        Assert.Equal("bike2", second.BikeGarageRecord.Icon);
        Assert.Equal("garage2", second.BikeGarageRecord.GarageImage);
        Assert.Equal("Chopper_moto", second.BikePrefabRecord.BikePrefabName);
        Assert.Equal("Chopperrider", second.BikePrefabRecord.CharacterPrefabName);
        // Bike 1 is expected to take the data's default prefab names.
        Assert.Equal(Data.DefaultBikePrefabName, first.BikePrefabRecord.BikePrefabName);
        Assert.Equal(Data.DefaultRagdollPrefabName, first.BikePrefabRecord.RagdollPrefabName);
    }

    [Fact]
    public void TableReadsHeaderByNameAndSkipsRowOneShortRowsAndBadIDs()
    {
        // The bundled table is rewritten for this test and put back in finally, so a failed load
        // cannot leave later tests reading this table.
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Bikes", "bikes.txt");
        string bundled = File.ReadAllText(path);
        // Fifteen separators after the four filled fields give each row the header's 19 columns.
        string empty = new string('|', 15);
        try
        {
            // The columns here are in a new order, and they are found by header name. The first
            // data row is expected to be skipped, and "x" in Locked reads as unlocked. A two-field
            // row and a row whose ID does not parse each leave a null slot, so the array still has
            // 3 slots.
            File.WriteAllText(path, "Locked|ID|Price|DisplayName|Description|Icon|GarageImage|BikePrefabName|CharacterPrefabName|"
                + "RagdollPrefabName|MPWinBonus|Magnet|CoinsForFlips|CoinsInBonus|ExtraSpin|CoinsInMP|CoinsInSP|MPRestarts|Invicibility\n"
                + "1|1|0|Skipped" + empty + "\nx|7|0|Seven" + empty + "\nshort|row\n1|x|0|BadID" + empty + "\n");
            Data.LoadBikes();
        }
        finally
        {
            File.WriteAllText(path, bundled);
        }
        BikeRecord[] bikes = Data.GetBikeArray();
        Assert.Equal(3, bikes.Length);
        Assert.Equal(7, bikes[0].ID);
        Assert.Equal("Seven", bikes[0].BikeGarageRecord.DisplayName);
        Assert.False(bikes[0].IsLocked());
        Assert.Null(bikes[1]);
        Assert.Null(bikes[2]);
    }

    [Fact]
    public void LookupAndSelection()
    {
        BikeRecord bike;
        // GetBikePosByID and GetBikeIndex both give the 0-based position: ID 3 is at 2.
        Assert.Equal(3, BikeLineupManager.LengthOfBikes());
        Assert.True(Data.GetBikeByID(3, out bike));
        Assert.Same(Data.GetBike(2), bike);
        Assert.Same(bike, Data.GetBikeByID(3));
        Assert.Same(bike, Data.GetBikeArray()[2]);
        Assert.Equal(2, Data.GetBikePosByID(3));
        Assert.Equal(2, Data.GetBikeIndex(bike));
        Assert.Same(bike.BikeGarageRecord, Data.GetGarageRecord(2));
        Assert.Same(bike.BikePrefabRecord, Data.GetPrefabRecord(2));

        // The first bike is the selection after startup.
        Assert.Same(Data.GetBike(0), Data.GetSelected());
        Data.SetSelected(1);
        Assert.Equal(1, Data.GetSelectedIndex());
        Assert.True(BikeLineupManager.IsEqualToSelected(1));
        // Selection can be set by index, by ID or by record, and all three move the same
        // selection.
        Data.SetSelectedByID(3);
        Assert.Same(bike, Data.GetSelected());
        Data.SetSelectedByBike(Data.GetBike(0));
        Assert.Equal(0, Data.GetSelectedIndex());
    }

    [Fact]
    public void UnknownIDsAndIndexesGiveEmptyRecords()
    {
        BikeRecord bike;
        // An unknown ID gives false and null from the out form, but an empty record with ID 0 from
        // the plain one. It counts as locked, has no icon, and its position equals the bike count,
        // 3.
        Assert.False(Data.GetBikeByID(9, out bike));
        Assert.Null(bike);
        Assert.Equal(0, Data.GetBikeByID(9).ID);
        Assert.True(BikeLineupManager.IsLocked(9));
        Assert.Null(BikeLineupManager.GetIcon(9));
        Assert.Equal(3, Data.GetBikePosByID(9));
        // An index past the table, 5, is ignored and the earlier selection stays.
        Data.SetSelected(1);
        Data.SetSelected(5);
        Assert.Same(Data.GetBike(1), Data.GetSelected());
    }

    [Fact]
    public void UnlockingABikeUpdatesAchievementsAndQueuesThePopup()
    {
        // Index 2 is bike ID 3. Unlocking it makes it the just-unlocked bike and adds one to
        // BIKE_UNLOCKED. It also completes BIKE_UNLOCKED_SPECIFIC and queues one bike-unlocked
        // popup.
        Data.ChangeBikeLock(false, 2);
        BikeRecord bike = Data.GetBike(2);
        Assert.False(BikeLineupManager.IsLocked(3));
        Assert.Same(bike, Data.GetJustUnlockedBike());
        Assert.Equal(1, Achievements.GetAchievement(AchievementType.BIKE_UNLOCKED).Progress);
        Assert.True(Achievements.GetAchievement(AchievementType.BIKE_UNLOCKED_SPECIFIC).Done);
        Assert.Equal(PopupType.PopupBikeUnlocked, Assert.Single(UIManager.popups).Type);
        // Bike 1 started unlocked, so 2 of the 3 are now unlocked.
        Assert.Equal(2, Data.GetUnlockedBikeCount());
        Assert.False(Data.CheckIfAllUnlocked());

        // Once used, the bike is no longer just unlocked, and its file records both flags as
        // false.
        Data.ChangeBikeLockToUsed(2);
        Assert.Null(Data.GetJustUnlockedBike());
        Assert.Contains("\"Locked\":false,\"JustUnlocked\":false", File.ReadAllText(BikeFile("3")));
        Data.ChangeBikeLock(false, 1);
        Assert.True(Data.CheckIfAllUnlocked());
    }

    [Fact]
    public void NoPopupWithoutAChangeInTheGarageOrForASecondJustUnlockedBike()
    {
        // Index 0 starts unlocked, so setLock returns false and no progress is counted.
        Data.ChangeBikeLock(false, 0);
        Assert.Equal(0, Achievements.GetAchievement(AchievementType.BIKE_UNLOCKED).Progress);
        // An unlock while the garage screen shows queues no popup. The next unlock finds index 1
        // still just unlocked, so it queues none either. Both unlocks still count, completing
        // BIKE_UNLOCKED at 2.
        UIManager.currentScreenType = GameScreenType.Garage;
        Data.ChangeBikeLock(false, 1);
        UIManager.currentScreenType = GameScreenType.Other;
        Data.ChangeBikeLock(false, 2);
        Assert.Empty(UIManager.popups);
        Assert.True(Achievements.GetAchievement(AchievementType.BIKE_UNLOCKED).Done);
    }

    [Fact]
    public void PerksComeFromThePerkColumns()
    {
        // The table is reloaded under German culture, where a comma is the decimal mark, so values
        // such as 0.1 must be parsed independently of culture.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Data.LoadBikes();
        CultureInfo.CurrentCulture = culture;
        BikeFeatures first = Data.GetBike(0).Features;
        BikeFeatures second = Data.GetBike(1).Features;
        BikeFeatures third = Data.GetBike(2).Features;
        // Bike 1 has no perks. Bike 2 gives two extra restarts, the magnet power-up and coin
        // bonuses, and bike 3 gives invincibility and the extra spin.
        Assert.Equal(0, first.GetExtraRestarts());
        Assert.Empty(first.GetPowerUpsList());
        Assert.Equal(2, second.GetExtraRestarts());
        Assert.Equal(new[] { "magnet" }, second.GetPowerUpsList());
        Assert.True(second.IsMagnetic());
        Assert.False(second.HasExtraSpin());
        Assert.Equal(0.1, second.GetMpWinBonus());
        Assert.Equal(5, second.GetExtraForFlips());
        Assert.Equal(0.5, second.GetExtraBonusCoins());
        Assert.Equal(0.2, second.GetExtraMpCoins());
        Assert.Equal(0.1, second.GetExtraSpCoins());
        Assert.Equal(new[] { "invincibility" }, third.GetPowerUpsList());
        Assert.True(third.IsInvincible());
        Assert.True(third.HasExtraSpin());
    }

    [Fact]
    public void GarageArtComesFromTheSpriteSheets()
    {
        // Icons and garage images are sprites named by the table and found in their sheets; an
        // unknown ID gives null.
        Assert.Equal("bike1", BikeLineupManager.GetIcon(1).name);
        Assert.Equal("bike2", BikeLineupManager.GetIcon(2).name);
        Assert.Equal("garage3", Data.GetBike(2).BikeGarageRecord.GetGarageImageSprite().name);
        Assert.Equal("garage2", Data.GetBikeImageByID(2).name);
        Assert.Null(Data.GetBikeImageByID(9));
    }

    [Fact]
    public void PreferredBikeOfTheSelectedLevel()
    {
        // The preferred bike is expected to be null until a selection is set, though GetSelected
        // falls back to the first bike. After index 0 is selected, ID 3 is offered, but not once
        // it is itself selected. A PreferredBikeID of 0 offers none.
        LevelLineupManager.data.SelectedRecord.PreferredBikeID = 3;
        Assert.Null(Data.GetPreferedBikeByLevel());
        Data.SetSelected(0);
        Assert.Same(Data.GetBike(2), Data.GetPreferedBikeByLevel());
        Data.SetSelected(2);
        Assert.Null(Data.GetPreferedBikeByLevel());
        LevelLineupManager.data.SelectedRecord.PreferredBikeID = 0;
        Assert.Null(Data.GetPreferedBikeByLevel());
    }

    [Fact]
    public void SavedBikeStateIsLoadedClearedAndRestored()
    {
        // Unlocking index 1 writes bike 2's file. A fresh BikeData reads that file back in Load,
        // after LoadBikes has built the records from the table.
        Data.ChangeBikeLock(false, 1);
        BikeLineupManager.data = new BikeData();
        Data.LoadBikes();
        Data.Load();
        Assert.False(Data.GetBike(1).IsLocked());
        Assert.True(Data.GetBike(1).IsJustUnlocked());

        // ClearCache is expected to delete the state files and restore the table's lock. Save then
        // writes the file of the selected bike, 2, and not that of bike 3.
        Data.ClearCache();
        Assert.True(Data.GetBike(1).IsLocked());
        Assert.False(File.Exists(BikeFile("2")));
        Data.SetSelected(1);
        Data.Save();
        Assert.True(File.Exists(BikeFile("2")));
        Assert.False(File.Exists(BikeFile("3")));

        // The backup is matched to the table by its ID, 3; restoring it unlocks that bike and
        // saves its file.
        BikeRecord backup = new BikeRecord();
        backup.CreateBikeRecord(3, new BikeGarageRecord(), new BikePrefabRecord(), new BikeRequirements(), false, 0);
        Data.RestoreFromBackup(new List<BikeRecord> { backup });
        Assert.False(Data.GetBike(2).IsLocked());
        Assert.Contains("\"Locked\":false", File.ReadAllText(BikeFile("3")));
    }

    [Fact]
    public void RequirementsAreLoadedSavedAndCleared()
    {
        string file = BikeFile("Requirements2");
        // Codename 9 matches no requirement and is passed over, while 0 loads into BIKE_UNLOCKED.
        // After the file is deleted, SaveAchievement writes both requirements: the loaded one at
        // progress 1 and claimed, the other at 0.
        File.WriteAllText(file, "{\"info\":[{\"codename\":9,\"Progress\":5},{\"codename\":0,\"Progress\":1,\"Claimed\":true}]}");
        Data.LoadAchievement(1);
        File.Delete(file);
        Data.SaveAchievement(1);
        JSONNode info = JSON.Parse(File.ReadAllText(file))["info"];
        Assert.Equal(2, info.AsArray.Count);
        Assert.Equal(1, info[0]["Progress"].AsFloat);
        Assert.True(info[0]["Claimed"].AsBool);
        Assert.Equal(0, info[1]["Progress"].AsFloat);

        // ClearAchievment rewrites bike 2's file with the loaded progress and claim removed.
        Data.ClearAchievment(1);
        info = JSON.Parse(File.ReadAllText(file))["info"];
        Assert.Equal(0, info[0]["Progress"].AsFloat);
        Assert.False(info[0]["Claimed"].AsBool);
    }

    [Fact]
    public void RequirementOfAnUnknownTypeOrTargetIsLeftOut()
    {
        // These requirements are built by hand for ID 5. The unknown type and the target that is
        // no number are dropped, leaving one entry, and the file name takes the ID.
        BikeRequirements requirements = new BikeRequirements();
        requirements.AddRequirement(0, 5, "NO_SUCH_TYPE", "1");
        requirements.AddRequirement(0, 5, "BIKE_UNLOCKED", "x");
        requirements.AddRequirement(0, 5, "BIKE_UNLOCKED_SPECIFIC", "3");
        requirements.Save();
        JSONNode info = JSON.Parse(File.ReadAllText(BikeFile("Requirements5")))["info"];
        Assert.Equal(1, info.AsArray.Count);
        Assert.Equal((int) AchievementType.BIKE_UNLOCKED_SPECIFIC, info[0]["codename"].AsInt);
    }
}
