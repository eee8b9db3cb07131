/*
 * Checks the level select screen, the tutorial start on a fresh save and the tutorial-pass flag
 * that opens a popup. Saved stage percents drive each button's text and lock, and paging packs
 * shows the locked popup for a pack not yet opened. Choosing a stage loads it and records it as
 * the last played.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSelectTests : TestScene
{
    private static LevelSelectGui OpenLevelSelect()
    {
        Game.Find<MainMenuGui>().ButtonPlayPressed();
        EngineLoop.Run(3);
        return Game.Find<LevelSelectGui>();
    }

    [Fact]
    public void LevelSelectShowsThePacksStagesAndLoadsTheChosenStage()
    {
        Game.Start();
        SaveManager save = SaveManager.Instance;
        save.RegisterTutorialCompleted();
        SaveData.LevelProgressSave first = save.GetLevelProgress(0, 0);
        first.percent = first.bestPercent = 1f;
        save.GetLevelProgress(0, 1).percent = 0.456f;
        LevelSelectGui levelSelect = OpenLevelSelect();

        LevelButton[] buttons = levelSelect.levelGrid.GetComponentsInChildren<LevelButton>();
        // Each pack shows nine stage buttons.
        Assert.Equal(9, buttons.Length);
        Assert.Equal(new[] { "1", "100%" }, new[] { buttons[0].levelNumberText.text, buttons[0].progressText.text });
        // The percent is rounded: 0.456 shows as 46%.
        Assert.Equal("46%", buttons[1].progressText.text);
        // Only a finished stage unlocks the next, so the third stage, after the unfinished second,
        // stays locked.
        Assert.Equal(new[] { false, false, true }, buttons.Take(3).Select(b => b.lockObject.activeSelf));
        Assert.Equal("Pack 1", levelSelect.levelPackNameText.text);

        levelSelect.ButtonNextLevelPack();
        EngineLoop.Run(2);
        Assert.IsType<PackLockedPopup>(Game.Popup);
        Assert.Equal("1/6", Game.Texts(Game.Popup));
        // Pack 2 begins at stage 10, and opening it while locked shows its popup.
        Assert.Equal("10", levelSelect.levelGrid.GetComponentsInChildren<LevelButton>()[0].levelNumberText.text);

        levelSelect.ButtonPreviousLevelPack();
        EngineLoop.Run(2);
        // Paging back to pack 1 closes the locked popup.
        Assert.Null(Game.Popup);
        levelSelect.levelGrid.GetComponentsInChildren<LevelButton>()[1].OnClick();
        levelSelect.LoadSelectedLevel();
        EngineLoop.Run(2);

        Assert.Equal(new[] { 0, 1 }, new[] { GameController.Instance.stageData.levelPackNumber, GameController.Instance.stageData.levelNumber });
        Assert.IsType<IngameGui>(Game.Screen);
        Assert.Equal(new SaveData.LevelId(0, 1), SaveManager.Instance.GetLastPlayedStage());
    }

    [Fact]
    public void OnAFreshSavePlayLoadsTheFirstTutorialSection()
    {
        Game.Start();
        // Without the tutorial marked complete, play goes straight into the first tutorial section
        // rather than level select.
        Game.Find<MainMenuGui>().ButtonPlayPressed();
        EngineLoop.Run(3);
        Assert.Equal(1, GameController.Instance.tutorialData.sectionNumber);
        Assert.IsType<IngameGui>(Game.Screen);
        Game.Find<IngameGui>().ShowTutorialStageInfo("Tutorial");
        Assert.Equal("Tutorial", Game.Find<IngameGui>().stageInfo.stageNumberText.text);
    }

    [Fact]
    public void TheTutorialPassFlagOpensItsPopupOnce()
    {
        Game.Start();
        Game.Menu.popupLayer.CloseCurrent();
        // The popup earlier on screen is closed first, so the one opened by this flag is seen on
        // its own.
        PlayerPrefs.SetInt("TutorialControllerisDestory", 1);
        EngineLoop.Step();
        Assert.IsType<ActivityIntroductionPopup>(Game.Popup);
        // Handling the flag deletes its key, so the popup opens once.
        Assert.False(PlayerPrefs.HasKey("TutorialControllerisDestory"));
        Game.Popup.ButtonCloseCurrentPopup();
        EngineLoop.Step(5);
        // Five more steps pass without the popup coming back.
        Assert.Null(Game.Popup);
    }
}
