/*
 * Plays stages through the in-game HUD and results screen to check shields, coins, progress and
 * saved records. Shield packs are chosen before play, shown as already paid, but only taken from
 * the saved coins when play starts, and a shield absorbs a death without ending the run. Finished
 * and failed runs are followed to the saved level progress, stars, unlocks, checkpoint restarts
 * and tries. Later tests cover carried and permanent shields, the daily challenge at a chosen
 * difficulty with its saved record, and a custom daily stage built from the setup sliders.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameSceneTests : TestScene
{
    [Fact]
    public void TheHudShowsTheStageAndAShieldPackBoughtWithCoinsIsPaidOnPlay()
    {
        IngameGui hud = Game.PlayFirstStage(450);
        Assert.Same(hud, Game.Screen);
        Assert.Equal(new[] { "Pack 1", "Stage 1", "1st try" }, new[] { hud.stageInfo.packNameText.text, hud.stageInfo.stageNumberText.text, hud.stageInfo.triesText.text });
        // The 50 coins of a fresh save plus the 450 passed in give 500.
        Assert.Equal("500", hud.coinsText.text);
        Assert.True(hud.shieldPanel.activeSelf);

        hud.shields[1].isOn = true;
        // The second pack costs 25, and the HUD shows the total already reduced to 475 while the
        // save still holds 500.
        Assert.Equal("475", hud.coinsText.text);
        Assert.Equal("3", hud.shield.text);
        Assert.Equal(500, SaveManager.Instance.GetTotalCollectedCoins());

        hud.ButtonPlayGame();
        // Starting play charges the pack to the save and locks the pack toggles.
        Assert.Equal(475, SaveManager.Instance.GetTotalCollectedCoins());
        Assert.Equal(GameState.Playing, GameController.Instance.state);
        Assert.False(hud.shields[0].interactable);
        EngineLoop.Run(3);
        Assert.InRange(GameController.Instance.PlayStats.progress, 0.1f, 0.5f);
        // The background percent is the play progress rounded to a whole percent.
        Assert.Equal(Mathf.RoundToInt(GameController.Instance.PlayStats.progress * 100) + "%", GameController.Instance.percentInBackground.GetComponent<Text>().text);

        GameController.Instance.KillBall();
        Assert.Equal(2, GameController.Instance.PlayStats.shields);
        // With a shield in hand the death is absorbed: shields drop from 3 to 2 and play goes on.
        Assert.Equal(GameState.Playing, GameController.Instance.state);

        hud.ButtonPausePressed();
        float progress = GameController.Instance.PlayStats.progress;
        EngineLoop.Run(2);
        // While paused, two seconds pass with no change to progress.
        Assert.Equal(progress, GameController.Instance.PlayStats.progress);
        hud.ButtonPausePressed();
        EngineLoop.Run(1);
        Assert.True(GameController.Instance.PlayStats.progress > progress);
        // Coins picked up in the stage are added to the save at once, so subtracting them gives
        // back 475.
        Assert.Equal(475, SaveManager.Instance.GetTotalCollectedCoins() - GameController.Instance.PlayStats.NumberOfCoinsCollected);
        Assert.Equal(1, SaveManager.Instance.GetLevelProgress(0, 0).tries);

        hud.ButtonReturnToMainMenu();
        Assert.Equal(GameState.FinishedFailed, GameController.Instance.state);
        // Leaving mid-run ends the stage as failed and keeps the remaining shield count.
        Assert.Equal(2, GameController.Instance.PlayStats.shields);
    }

    [Fact]
    public void ShieldPacksAreExclusiveAndNeedTheCoinsAndTheResultsShowTheTryAndTheBestPercentApart()
    {
        IngameGui hud = Game.PlayFirstStage();
        hud.shields[0].isOn = true;
        hud.shields[1].isOn = true;
        // The packs act as one choice: turning on the second turns off the first.
        Assert.False(hud.shields[0].isOn);
        // The second pack gives 3 shields, and 50 − 25 leaves 25 coins shown.
        Assert.Equal(new[] { "3", "25" }, new[] { hud.shield.text, hud.coinsText.text });
        hud.shields[1].isOn = false;
        SaveManager.Instance.ReduceCoins(40);
        hud.shields[1].isOn = true;
        // After spending 40, only 10 coins remain, fewer than 25, so the toggle falls back off and
        // the shortfall popup opens.
        Assert.False(hud.shields[1].isOn);
        Assert.IsType<NotEnoughCoinsPopup>(Game.Popup);
        hud.ButtonPlayGame();
        // Play cannot start while that popup is open.
        Assert.NotEqual(GameState.Playing, GameController.Instance.state);
        Game.Menu.popupLayer.CloseCurrent();

        foreach (float seconds in new[] { 4f, 2f })
        {
            // The first pass dies after 4 s and sets the best; the second restarts and dies after
            // 2 s, so its percent ends below the best.
            if (seconds == 2f) Game.Find<ResultsGui>().ButtonRestartGame();
            EngineLoop.Run(3);
            Game.Find<IngameGui>().ButtonPlayGame();
            EngineLoop.Run(seconds);
            GameController.Instance.KillBall();
            EngineLoop.Run(3);
        }
        ResultsGui results = Assert.IsType<ResultsGui>(Game.Screen);
        Assert.Equal(Mathf.RoundToInt(GameController.Instance.PlayStats.progress * 100) + "%", results.percentProgress.percentText.text);
        Assert.Equal(Mathf.RoundToInt(SaveManager.Instance.GetBestPercentage(0, 0) * 100) + "%", results.bestPercentProgress.percentText.text);
        // The results show this try's percent and the best percent on separate bars, which differ
        // here.
        Assert.NotEqual(results.percentProgress.percentText.text, results.bestPercentProgress.percentText.text);
    }

    [Fact]
    public void PermanentAndCarriedShieldsSkipThePackPanel()
    {
        Game.Start();
        SaveManager.Instance.SetPlayerNextLevelShieldCount(2);
        IngameGui hud = Game.PlayFirstStage();
        Assert.False(hud.shieldPanel.activeSelf);
        // Shields carried from the previous level skip the pack panel, start the run with them and
        // are consumed from the save.
        Assert.Equal(2, GameController.Instance.PlayStats.shields);
        Assert.Equal(0, SaveManager.Instance.GetPlayerNextLevelShieldCount());

        SaveManager.Instance.ExpandSave_Set_PermanentShield(1);
        hud = Game.PlayFirstStage();
        Assert.False(hud.shieldPanel.activeSelf);
        Assert.Equal("3", hud.shield.text);
        hud.OneShield();
        Assert.Equal(1, GameController.Instance.PlayStats.shields);
        // With a permanent shield the panel is also skipped, and choosing one shield charges
        // nothing, leaving the 50 coins.
        Assert.Equal("50", hud.coinsText.text);
    }

    [Fact]
    public void AFinishedStageIsRecordedAndTheResultsLeadToTheNextStage()
    {
        IngameGui hud = Game.PlayFirstStage();
        hud.OneShield();
        hud.ButtonPlayGame();
        EngineLoop.Run(4);
        GameController.Instance.FinishGame();
        EngineLoop.Run(3);

        ResultsGui results = Game.Find<ResultsGui>();
        Assert.Same(results, Game.Screen);
        Assert.Equal(GameState.FinishedSuccess, GameController.Instance.state);
        SaveData.LevelProgressSave progress = SaveManager.Instance.GetLevelProgress(0, 0);
        Assert.True(progress.finished);
        Assert.Equal(1f, progress.bestPercent);
        // A finished stage is saved as done at 100% with one star and unlocks the next stage of
        // the pack.
        Assert.Equal(1, SaveManager.Instance.GetCollectedStarsForLevel(0, 0));
        Assert.True(SaveManager.Instance.IsLevelUnlcokked(0, 1));
        Assert.IsType<FreeRewardPopup>(Game.Popup);
        // The first win opens the free reward popup and uses up the pack's win gift.
        Assert.False(SaveManager.Instance.CanGetWinLevelGift(0));
        Assert.Empty(Debug.errors);
        Game.Popup.ButtonCloseCurrentPopup();

        results.ButtonRestartGame();
        EngineLoop.Run(3);
        Game.Find<IngameGui>().ButtonPlayGame();
        GameController.Instance.FinishGame();
        EngineLoop.Run(3);
        // Finishing the stage again opens no reward popup, as the gift was already taken.
        Assert.Null(Game.Popup);
        results = Game.Find<ResultsGui>();
        results.ButtonNextLevel();
        EngineLoop.Run(3);
        // The next-level button loads stage index 1 of the same pack.
        Assert.Equal(1, GameController.Instance.stageData.levelNumber);
        Assert.IsType<IngameGui>(Game.Screen);
    }

    [Fact]
    public void AFailedStageRestartsFromItsCheckpointForCoinsOrReturnsToTheMenu()
    {
        ResultsGui results = Game.FailFirstStagePastItsCheckpoint();
        Checkpoint checkpoint = GameController.Instance.playStatsController.lastCheckpoint;
        // The helper runs past the first checkpoint, so the last one reached has value 1.
        Assert.Equal(1, checkpoint.lastCheckpointValue);
        Assert.Same(results, Game.Screen);
        Assert.Equal(GameState.FinishedFailed, GameController.Instance.state);
        Assert.False(SaveManager.Instance.GetLevelProgress(0, 0).finished);
        // The ball's death position is saved with the failed progress.
        Assert.Equal(GameController.Instance.ballController.ball.GetPosition(), SaveManager.Instance.GetLevelProgress(0, 0).lastDeathPosition.ToPosition());
        CheckpointButtonReferences checkpointButton = results.checkpointButtonReferences[0];
        Assert.True(checkpointButton.gameObject.activeSelf && checkpointButton.costObject.activeSelf);
        Assert.Equal(ConfigDatabase.Instance.GetCheckpointCostForValue(1).ToString(), checkpointButton.checkpointCostText.text);

        SaveManager.Instance.ReduceCoins(SaveManager.Instance.GetTotalCollectedCoins());
        results.ButtonCheckpointPressed();
        // With every coin spent, restarting from the checkpoint only opens the shortfall popup.
        Assert.IsType<NotEnoughCoinsPopup>(Game.Popup);
        Game.Popup.ButtonCloseCurrentPopup();
        SaveManager.Instance.AddCoinsOutsideOfStage(100);
        int coins = SaveManager.Instance.GetTotalCollectedCoins();
        results.ButtonCheckpointPressed();
        EngineLoop.Run(3);
        // With 100 coins added, the restart charges the checkpoint cost and puts the ball at the
        // checkpoint's index.
        Assert.Equal(coins - ConfigDatabase.Instance.GetCheckpointCostForValue(1), SaveManager.Instance.GetTotalCollectedCoins());
        Assert.Equal(checkpoint.position.index, GameController.Instance.ballController.ball.GetPosition().index);
        // A checkpoint restart counts as the next try.
        Assert.Equal("2nd try", Game.Find<IngameGui>().stageInfo.triesText.text);

        Game.Find<IngameGui>().ButtonPlayGame();
        EngineLoop.Run(1);
        GameController.Instance.KillBall();
        EngineLoop.Run(3);
        Game.Find<ResultsGui>().ButtonReturnToMainMenu();
        EngineLoop.Run(3);
        Assert.IsType<MainMenuGui>(Game.Screen);
    }

    [Fact]
    public void TheDailyChallengeIsPlayedAtTheChosenDifficultyAndItsRecordShownOnTheMenu()
    {
        Game.Start();
        SaveManager.Instance.RegisterTutorialCompleted();
        Game.Find<MainMenuGui>().ButtonDailyChallengePressed();
        DifficutlySelectGui select = Game.Find<DifficutlySelectGui>();
        Assert.Same(select, Game.Screen);
        // The setup screen lists each difficulty's coin reward.
        Assert.Equal("+20", select.mediumCoins.text);
        select.PlayBtn.Press();
        EngineLoop.Run(2);
        // Pressing play with no difficulty chosen keeps the setup screen open.
        Assert.Same(select, Game.Screen);

        DifficultyChangeButton hard = select.btnList.Single(b => b.Difficulty == DailyChallengeDifficulty.Hard);
        hard.SelectedBtn.Press();
        Assert.Equal(DifficultyChangeButton.DifficultyButtonStatus.Selected, hard.SelfStatus);
        // Choosing hard marks it selected and leaves each other button switchable.
        Assert.All(select.btnList.Where(b => b != hard), b => Assert.Equal(DifficultyChangeButton.DifficultyButtonStatus.CanSwitch, b.SelfStatus));
        select.PlayBtn.Press();
        EngineLoop.Run(3);

        Assert.True(GameController.Instance.IsDailyChallenge);
        Assert.Equal(DailyChallengeDifficulty.Hard, GameController.Instance.dailyChallengeData.difficulty);
        Assert.Equal(select.hardCoins.text, "+" + GameController.Instance.dailyChallengeData.coins);
        Game.Find<IngameGui>().ButtonPlayGame();
        EngineLoop.Run(50);
        GameController.Instance.KillBall();
        EngineLoop.Run(3);
        int percent = Mathf.RoundToInt(GameController.Instance.PlayStats.progress * 100);
        // After 50 s the run has reached between 40% and 60%, and that percent is saved as the
        // hard record.
        Assert.InRange(percent, 40, 60);
        Assert.Equal(percent, SaveManager.Instance.GetDailyChallengeRecordForDifficutly(DailyChallengeDifficulty.Hard));
        Assert.Equal(1, SaveManager.Instance.GetDailyChallengeProgress().tries);
        EngineLoop.Run(5);
        Game.Find<ResultsGui>().dailyShieldObj.GetComponent<BuyDailyShiled>().BuyBtn.Press();
        // Buying the daily shield on the results screen stores 3 shields for the next daily run.
        Assert.Equal(3, SaveManager.Instance.GetPlayerNextLevelDailyShieldCount());

        Game.Find<ResultsGui>().ButtonReturnToMainMenu();
        EngineLoop.Run(3);
        // The main menu then shows the saved daily percent.
        Assert.Equal(percent + "%", Game.Find<MainMenuGui>().dailyPercentText.text);
    }

    [Fact]
    public void TheCustomDailyStageFromTheSetupSlidersIsBuiltInSectionsByTheirShares()
    {
        Game.Start();
        DailyChallengeSetupGui setup = Game.Find<DailyChallengeSetupGui>();
        setup.tilesInputField.text = "40";
        setup.coinsInputField.text = "4";
        setup.easySlider.value = 1f;
        setup.mediumSlider.value = 1f;
        setup.hardSlider.value = 2f;
        // Slider shares are 1, 1 and 2 out of 4, so 40 tiles split into 10, 10 and 20.
        setup.SliderValueChanged();
        setup.ButtonGo();
        EngineLoop.Run(1);
        // The tile count typed in is kept in the save.
        Assert.Equal("40", SaveManager.Instance.ExpandSave_Get_tilesInputFieldText());
        Assert.IsType<IngameGui>(Game.Screen);

        var sections = DailyChallengeBuilder.Instance.generatedSections;
        // Sections follow one another in slider order, each ending where the next begins: 0–10,
        // 10–20, 20–40.
        Assert.Equal(new[] { "Easy 0-10", "Medium 10-20", "Hard 20-40" }, sections.Select(x => x.name + " " + x.fromIndex + "-" + x.toIndex));
        // All 4 requested coins are placed within the 40 tiles.
        Assert.Equal(4, GameController.Instance.levelController.level.data.ListPickups(0, 40, PickupType.Coin).Count);
    }
}
