/*
 * Checks the main menu's opening values, moving to level select and back, and how popups stack
 * over a screen. The game is started twice so the second run reads what the first one saved.
 * Popups are opened onto a layer above the current screen, close from the top down and leave the
 * screen unchanged.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests : TestScene
{
    [Fact]
    public void TheStartOpensTheMainMenuWithTheSavedCoinsDailyPercentAndSignInDays()
    {
        Game.Start();
        SaveManager.Instance.AddCoinsOutsideOfStage(70);
        SaveManager.Instance.BallKilledOnDaily(DailyChallengeDifficulty.Easy, new Position(5, 0), 42);
        SaveManager.Instance.ExpandSave_Set_cnActivitySignInDay(3);
        Game.Start();

        MainMenuGui main = Game.Find<MainMenuGui>();
        Assert.Same(main, Game.Screen);
        // The 50 coins of a fresh save plus 70 give 120.
        Assert.Equal("120", main.coinText.text);
        Assert.Equal("42%", main.dailyPercentText.text);
        Assert.Matches(@"^\d\d:\d\d:\d\d$", main.dailyCountdownText.text);
        Assert.Equal("3/7", main.progressText.text);
        // The fill is the remaining share of the week: 1 − 3/7 ≈ 0.5714.
        Assert.Equal(1f - 3f / 7f, main.fillImg.fillAmount, 4);
        Assert.IsType<ActivityIntroductionPopup>(Game.Popup);
    }

    [Fact]
    public void PlayOpensLevelSelectOverTheMenuAndBackReturnsToIt()
    {
        Game.Start();
        SaveManager.Instance.RegisterTutorialCompleted();
        MainMenuGui main = Game.Find<MainMenuGui>();
        main.ButtonPlayPressed();
        EngineLoop.Step();
        LevelSelectGui levelSelect = Game.Find<LevelSelectGui>();
        Assert.Same(levelSelect, Game.Screen);
        Assert.False(main.Animator.GetBool("Open"));
        Assert.True(levelSelect.Animator.GetBool("Open"));

        levelSelect.ButtonBackToPreviousScreen();
        Assert.Same(main, Game.Screen);
        Assert.True(main.Animator.GetBool("Open"));
        // Clearing first means only requests made after returning to the menu are counted.
        AdvertManager.Instance.requests.Clear();
        EngineLoop.Run(9);
        // Within nine seconds back on the menu exactly one coin-reward refresh is requested.
        Assert.Single(AdvertManager.Instance.requests, "RefreshCoinRewards");
    }

    [Fact]
    public void PopupsStackOverTheScreenAndCloseDownToTheOneBelow()
    {
        Game.Start();
        MenuSystem menu = Game.Menu;
        // Closes the popup the start opens, so the layer starts empty.
        menu.popupLayer.CloseCurrent();
        MenuPanel screen = Game.Screen;
        MenuPanel locked = menu.popupLayer.screenPrefabs[2];
        System.Collections.Hashtable data = new System.Collections.Hashtable { { "stars", 6 }, { "collectedStars", 2 } };
        menu.popupLayer.OpenPanel(locked, data);
        int pressed = -1;
        // One button is asked for, so only the first is shown, and pressing it reports index 0.
        menu.ShowPopupMessage(MessagePopup.IconType.Info, "first", 1, new[] { Color.green }, new[] { "OK" }, b => pressed = b);

        // Open popups are listed bottom to top.
        Assert.Equal(new[] { locked, menu.messagePopup }, menu.popupLayer.OpenPanels);
        Assert.True(locked.Animator.GetBool("Open"));
        // The data given to the locked-pack popup appears as collected over required stars.
        Assert.Equal("2/6", Game.Texts(locked));
        Assert.Same(screen, Game.Screen);

        menu.messagePopup.buttons[0].Press();
        Assert.Equal(0, pressed);
        Assert.False(menu.messagePopup.buttons[1].gameObject.activeSelf);
        menu.popupLayer.CloseCurrent();
        Assert.Same(locked, Game.Popup);
        menu.popupLayer.CloseCurrent();
        Assert.Null(Game.Popup);
        // Closing the last popup clears its open flag, and the screen beneath stays the same.
        Assert.False(locked.Animator.GetBool("Open"));
        Assert.Same(screen, Game.Screen);
    }
}
