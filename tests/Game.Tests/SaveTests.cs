/*
 * Checks SaveManager's persisted rules. Start restarts the game and returns SaveManager.Instance,
 * so values read after a second Start have gone through a restart. The tests cover round trips and
 * reset, refusal of damaged archives, unlock rules, try counts, daily challenge records and
 * streak, stage gifts, and where the tutorial resumes.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : TestScene
{
    private static SaveManager Start()
    {
        Game.Start();
        return SaveManager.Instance;
    }

    [Fact]
    public void ProgressSettingsAndDailyStateSurviveANewRunAndResetEmptiesThem()
    {
        SaveManager save = Start();
        save.AddCoinsOutsideOfStage(25);
        save.AddOwnedCharacter(CharacterId.Kid);
        SaveData.LevelProgressSave stage = save.GetLevelProgress(0, 3);
        stage.finished = true;
        stage.percent = stage.bestPercent = 1f;
        save.MusicVolume = 0.25f;
        save.SetDailyChallengeDifficulty(DailyChallengeDifficulty.Hard);
        save.ExpandSave_Set_LastBuyGoods(new DateTime(2026, 1, 2));

        save = Start();
        // The starting 50 coins plus 25 give 75, and a fully completed stage counts as one star.
        Assert.Equal(75, save.GetTotalCollectedCoins());
        Assert.True(save.HasOwnedCharacter(CharacterId.Kid));
        Assert.True(save.GetLevelProgress(0, 3).finished);
        Assert.Equal(1, save.GetCollectedStarsForLevel(0, 3));
        Assert.Equal(0.25f, save.MusicVolume);
        Assert.Equal(DailyChallengeDifficulty.Hard, save.GetDailyChallengeDifficulty());
        Assert.Equal(new DateTime(2026, 1, 2), save.ExpandSave_Get_LastBuyGoods());
        // The archive written by the game passes ArchiveIsOk.
        Assert.True(save.ArchiveIsOk(FileManager.LocalSavePath));

        // Reset followed by a restart brings back 50 coins, no Kid, and an unfinished stage.
        save.ResetAllProgress();
        save = Start();
        Assert.Equal(50, save.GetTotalCollectedCoins());
        Assert.False(save.HasOwnedCharacter(CharacterId.Kid));
        Assert.False(save.GetLevelProgress(0, 3).finished);
    }

    [Fact]
    public void ADamagedArchiveIsRefusedAndLoadsAsANewSave()
    {
        SaveManager save = Start();
        save.AddCoinsOutsideOfStage(10);
        // Plain text and a missing path are both refused. Reloading then gives a new save's 50
        // coins, so the added 10 are lost.
        File.WriteAllText(FileManager.LocalSavePath, "not an archive");
        Assert.False(save.ArchiveIsOk(FileManager.LocalSavePath));
        Assert.False(save.ArchiveIsOk(Path.Combine(dataDir, "missing")));

        save.ReLoadArchives();
        Assert.Equal(50, save.GetTotalCollectedCoins());
    }

    [Fact]
    public void LevelsOpenByTheStarBeforeThemAndPacksByPurchaseOrAFullLastStage()
    {
        SaveManager save = Start();
        Assert.True(save.IsLevelUnlcokked(0, 0));
        Assert.False(save.IsLevelUnlcokked(0, 1));
        Assert.False(save.IsLevelPackUnlocked(1));

        // Stage 0/1 opens only when stage 0/0's percent reaches 1; bestPercent alone does not open
        // it.
        save.GetLevelProgress(0, 0).bestPercent = 1f;
        Assert.False(save.IsLevelUnlcokked(0, 1));
        save.GetLevelProgress(0, 0).percent = 1f;
        Assert.True(save.IsLevelUnlcokked(0, 1));

        // Pack 1 opens from stage 0/8's bestPercent, which must be exactly 1: at 0.999 it stays
        // shut. Its first stage then becomes the last unlocked.
        save.GetLevelProgress(0, 8).bestPercent = 0.999f;
        Assert.False(save.IsLevelUnlcokked(1, 0));
        save.GetLevelProgress(0, 8).bestPercent = 1f;
        Assert.True(save.IsLevelUnlcokked(1, 0));
        Assert.Equal(new SaveData.LevelId(1, 0), save.GetLastUnlocked());

        // Buying pack 2 unlocks it while pack 4 stays locked, and UnlockAll opens stage 2/5.
        Assert.False(save.IsLevelPackUnlocked(2));
        save.PurchaseLevelPack(2);
        Assert.True(save.IsLevelPackPurchased(2) && save.IsLevelPackUnlocked(2));
        Assert.False(save.IsLevelPackUnlocked(4));

        save.UnlockAll();
        Assert.True(save.IsLevelUnlcokked(2, 5));
    }

    [Fact]
    public void TriesCountPerStageAndOnlyStagesOfThePacksAddUpToThePlayCount()
    {
        SaveManager save = Start();
        // Two tries on 0/0 and one on 2/8 count toward the calculated total of 3. Pack -1, stage
        // 0/9, daily and tutorial tries do not, and GetPlayCount stays at 0.
        save.IncrementNumberOfTries(0, 0);
        save.IncrementNumberOfTries(0, 0);
        save.IncrementNumberOfTries(2, 8);
        save.IncrementNumberOfTries(-1, 0);
        save.IncrementNumberOfTries(0, 9);
        save.IncrementDailyTries();
        save.IncrementTutorialTries(0);

        Assert.Equal(2, save.GetLevelProgress(0, 0).tries);
        Assert.Equal(3, save.GetPlayCountCalculated());
        Assert.Equal(0, save.GetPlayCount());
    }

    [Fact]
    public void DailyScoreGrowsOnlyWithAFurtherDeathAndTheStreakOncePerDay()
    {
        SaveManager save = Start();
        // Only a death further along raises the record. Index 10 gives 30, index 5 with 50 is
        // ignored, and index 20 gives 45. Records are kept per lane, here 20 for Easy and 10 for
        // Medium.
        save.BallKilledOnDaily(DailyChallengeDifficulty.Easy, new Position(10, 4), 30);
        save.BallKilledOnDaily(DailyChallengeDifficulty.Easy, new Position(5, 4), 50);
        save.BallKilledOnDaily(DailyChallengeDifficulty.Easy, new Position(20, 1), 45);
        Assert.Equal(45, save.GetDailyChallengeRecordForDifficutly(DailyChallengeDifficulty.Easy));
        Assert.Equal(0, save.GetDailyChallengeRecordForDifficutly(DailyChallengeDifficulty.Hard));
        Assert.Equal(45, save.GetDailyChallengePercentage());
        Assert.Equal(20, save.GetDailyChallengeProgress().recordsPerLane[(int)LaneType.Easy].index);
        Assert.Equal(10, save.GetDailyChallengeProgress().recordsPerLane[(int)LaneType.Medium].index);

        // Two wins on one day count once, and the loss that follows still leaves a streak of 1.
        save.DailyChallengeEnded(new PlayStats(), true);
        save.DailyChallengeEnded(new PlayStats(), true);
        save.DailyChallengeEnded(new PlayStats(), false);
        Assert.Equal(1, save.GetDailyChallengeWinStreak());

        // With today's launch, clearing keeps 45. With a launch one day back, it clears the
        // percentage and the difficulty but keeps the streak.
        save.RegisterGameLaunch(DateTime.Now.ToBinary());
        DailyEventController.Instance.ClearOldDailyChallengeProgress();
        Assert.Equal(45, save.GetDailyChallengePercentage());
        save.RegisterGameLaunch(DateTime.Now.AddDays(-1).ToBinary());
        DailyEventController.Instance.ClearOldDailyChallengeProgress();
        Assert.Equal(0, save.GetDailyChallengePercentage());
        Assert.Equal(DailyChallengeDifficulty.Unselected, save.GetDailyChallengeDifficulty());
        Assert.Equal(1, save.GetDailyChallengeWinStreak());
    }

    [Fact]
    public void AStageGiftIsClaimedOnceAndTheTutorialResumesAtItsFirstUnfinishedSection()
    {
        SaveManager save = Start();
        // The stage 3 gift can be claimed once, the claim survives a restart, and stage 4's gift
        // stays open.
        Assert.True(save.CanGetWinLevelGift(3));
        save.SetTheLevelGift(3);
        save = Start();
        Assert.False(save.CanGetWinLevelGift(3));
        Assert.True(save.CanGetWinLevelGift(4));

        // The tutorial resumes at the first section never won. A later loss of a won section does
        // not undo it, so after wins on 0 to 2 it resumes at 3.
        save.TutorialEnded(0, new PlayStats(), true);
        save.TutorialEnded(1, new PlayStats(), false);
        Assert.Equal(1, save.GetCurrentTutorialSection(0, 2));
        save.TutorialEnded(1, new PlayStats(), true);
        save.TutorialEnded(2, new PlayStats(), true);
        save.TutorialEnded(2, new PlayStats(), false);
        Assert.Equal(3, save.GetCurrentTutorialSection(0, 2));
    }
}
