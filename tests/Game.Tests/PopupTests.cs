/*
 * Checks popups opened on the main menu's popup layer. These include reward popups that either
 * grant items directly or send a purchase to the device, the waiting blocker and wait screen, and
 * the gift that follows the last tutorial section. Game.Popup is expected to be the topmost open
 * popup, and null when none is open.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PopupTests : TestScene
{
    private static T OpenPopup<T>() where T : MenuPanel
    {
        // The instance is taken from the layer's own prefab list, so the test presses the same
        // object the layer shows. One engine step runs before it is used.
        T popup = Game.Menu.popupLayer.screenPrefabs.OfType<T>().First();
        Game.Menu.popupLayer.OpenPanel(popup);
        EngineLoop.Step();
        return popup;
    }

    [Fact]
    public void RewardPopupsGrantOrAskTheDeviceAndCloseThroughThePopupLayer()
    {
        Game.Start();
        Game.Menu.popupLayer.CloseCurrent();

        FreeRewardPopup free = OpenPopup<FreeRewardPopup>();
        // The free reward pays at once, taking coins from 50 to 70 and shields from 0 to 1, and
        // the popup closes itself.
        free.actionBtn.Press();
        Assert.Equal(70, SaveManager.Instance.GetTotalCollectedCoins());
        Assert.Equal(1, SaveManager.Instance.GetPlayerNextLevelShieldCount());
        Assert.Null(Game.Popup);

        PaymentRewardPopup payment = OpenPopup<PaymentRewardPopup>();
        // The paid reward only sends purchaseProduct and stays open. BuySuccess then adds 200
        // coins (70 to 270) and two shields (1 to 3).
        payment.actionBtn.Press();
        Assert.EndsWith("purchaseProduct(PaymentReward)", AndroidJavaObject.Calls.Last());
        Assert.Same(payment, Game.Popup);
        Device.Send("BuySuccess", "PaymentReward");
        Assert.Equal(270, SaveManager.Instance.GetTotalCollectedCoins());
        Assert.Equal(3, SaveManager.Instance.GetPlayerNextLevelShieldCount());
        payment.closeBtn.Press();
        Assert.Null(Game.Popup);

        // The blind box and checkpoint popups each send their own product id. Neither closes, so
        // two panels stay open.
        OpenPopup<BlindPopup>().BuyBlindBox();
        Assert.EndsWith("purchaseProduct(OneMonthNoAd)", AndroidJavaObject.Calls.Last());
        OpenPopup<MessagePopup_1>().ChenkPoint();
        Assert.EndsWith("purchaseProduct(FreeCheckpoints)", AndroidJavaObject.Calls.Last());
        Assert.Equal(2, Game.Menu.popupLayer.OpenPanels.Count);
    }

    [Fact]
    public void TheWaitingBlockerCoversTheScreenUntilHiddenAndTheWaitScreenReturnsToTheMenu()
    {
        Game.Start();
        WaitingBlocker.Instance.ShowWaitingBlocker();
        Assert.True(WaitingBlocker.Instance.IsWaiting);
        WaitingBlocker.Instance.HideWaitingBlocker();
        Assert.False(WaitingBlocker.Instance.IsWaiting);

        MainMenuGui main = Game.Find<MainMenuGui>();
        // CloseThenOpen passes through the wait screen, and GoMainMenu returns to the same menu
        // instance.
        main.CloseThenOpen();
        Assert.IsType<WatiGui>(Game.Screen);
        ((WatiGui)Game.Screen).GoMainMenu();
        Assert.Same(main, Game.Screen);
    }

    [Fact]
    public void WinningTheLastTutorialSectionOffersThePassTutorialGiftOnce()
    {
        Game.Start();
        // Sections 1 to 3 are won, so the tutorial button opens section 4.
        for (int section = 1; section < 4; section++)
        {
            SaveManager.Instance.TutorialEnded(section, new PlayStats(), true);
        }
        Game.Find<LevelSelectGui>().ButtonTutorialClicked();
        EngineLoop.Run(2);
        Assert.Equal(4, GameController.Instance.tutorialData.sectionNumber);
        Game.Find<IngameGui>().ButtonPlayGame();
        GameController.Instance.FinishGame();
        EngineLoop.Step();

        PassTutorialPopup pass = Assert.IsType<PassTutorialPopup>(Game.Popup);
        Assert.True(SaveManager.Instance.IsTutorialCompleted());
        Assert.Equal(1, CheckGameStatus.Instance.TutorialPanelStatus);
        // The second press pays nothing more: 50 plus 100 coins stays at 150, and shields stop at
        // 3.
        pass.freeGainBtn.Press();
        pass.freeGainBtn.Press();
        Assert.Equal(150, SaveManager.Instance.GetTotalCollectedCoins());
        Assert.Equal(3, SaveManager.Instance.GetPlayerNextLevelShieldCount());
        // Closing first asks for confirmation. Giving up closes the popup, and the next level
        // starts at Pack 1, Stage 1.
        pass.closeBtn.Press();
        Assert.True(pass.ConfirmPart.activeSelf);
        pass.giveupBtn.Press();
        Assert.Null(Game.Popup);
        Game.Find<ResultsGui>().ButtonNextLevel();
        EngineLoop.Run(3);
        Assert.Equal("Pack 1 | Stage 1", string.Join(" | ", Game.Find<IngameGui>().stageInfo.packNameText.text, Game.Find<IngameGui>().stageInfo.stageNumberText.text));

        // After a restart with the tutorial completed, the tutorial button opens section 1 again.
        Game.Start();
        Game.Find<LevelSelectGui>().ButtonTutorialClicked();
        EngineLoop.Run(2);
        Assert.Equal(1, GameController.Instance.tutorialData.sectionNumber);
    }
}
