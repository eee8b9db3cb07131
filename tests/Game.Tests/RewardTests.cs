/*
 * Covers the sign-in activity, the gift and gift pack screens, the slot machine, the daily reset,
 * and the weighted GiftPool. Open closes the start popup, opens a screen through the main menu and
 * runs one second. Coins start at 50 after Game.Start, and purchases pay only when Device.Send
 * delivers BuySuccess. A new day is simulated by registering a launch one day back and restarting.
 */
using System.Linq;
using ElmeTia;
using UnityEngine;
using Xunit;

public class RewardTests : TestScene
{
    private static T Open<T>() where T : MenuPanel
    {
        Game.Menu.popupLayer.CloseCurrent();
        T panel = Game.Find<T>();
        Game.Find<MainMenuGui>().ButtonOpenScreen(panel);
        EngineLoop.Run(1);
        return panel;
    }

    [Fact]
    public void SignInShowsTheDaysSignedAndCannotSignOutsideTheActivity()
    {
        Game.Start();
        // Three signed days are saved and the game restarted so the screen reads them. The first
        // three of the seven units show as got.
        SaveManager.Instance.ExpandSave_Set_cnActivitySignInDay(3);
        Game.Start();
        Game.Find<MainMenuGui>().ButtonToSignIn();
        EngineLoop.Run(1);
        SignInGui signIn = Game.Find<SignInGui>();
        Assert.Same(signIn, Game.Screen);
        Assert.Equal(new[] { true, true, true, false, false, false, false }, signIn.signInUnitList.Select(u => u.isGot));
        Assert.False(signIn.signInBtn.interactable);

        // Outside the activity the button is disabled, so a press leaves the day at 3 and coins at
        // 50.
        signIn.signInBtn.Press();
        EngineLoop.Run(1);
        Assert.Equal(3, SaveManager.Instance.ExpandSave_Get_cnActivitySignInDay());
        Assert.Equal(50, SaveManager.Instance.GetTotalCollectedCoins());
        // Sixty simulated seconds must take the activity clock more than 30 seconds past the wall
        // clock, so it advances with the engine loop.
        EngineLoop.Run(60);
        Assert.True(ActivityDateCenter.Instance.GetCurrentTime() > System.DateTime.Now.AddSeconds(30));

        signIn.ButtonBackToPreviousScreen();
        // The art sign-in button leaves the main menu on screen.
        Game.Find<MainMenuGui>().ButtonToArtSignIn();
        Assert.IsType<MainMenuGui>(Game.Screen);
    }

    [Fact]
    public void AGiftIsPaidOnlyByTheDevicesCallbackAndTheGiftButtonGoesWhenAllThreeAreBought()
    {
        Game.Start();
        GiftGui gift = Open<GiftGui>();
        // BuyGift only sends the purchase. Coins stay at 50 until BuySuccess adds 1000 and returns
        // to the main menu.
        gift.BuyGift();
        Assert.EndsWith("purchaseProduct(CoinGift)", AndroidJavaObject.Calls.Last());
        Assert.Equal(50, SaveManager.Instance.GetTotalCollectedCoins());

        Device.Send("BuySuccess", "CoinGift");
        Assert.Equal(1050, SaveManager.Instance.GetTotalCollectedCoins());
        Assert.IsType<MainMenuGui>(Game.Screen);
        // With the other two gifts also bought, a restart hides the gift button.
        Device.Send("BuySuccess", "FreeCheckpointsGift");
        Device.Send("BuySuccess", "PermanentShieldGift");
        Assert.True(SaveManager.Instance.IsFreeCheckpointsGranted() && SaveManager.Instance.IsPermanentShield());

        Game.Start();
        Assert.False(Game.Find<MainMenuGui>().giftButton.activeSelf);
    }

    [Fact]
    public void TheDailyGiftDrawAndTheVideoCoinsEachPayFiftyTheFirstTime()
    {
        Game.Start();
        GiftGui gift = Open<GiftGui>();
        // adType selects what ShowAdFinish pays. With getcoin and the confirm pressed, it gives 50
        // and marks the first video reward as taken.
        Plugin_Miririo.adType = "getcoin";
        Device.Send("ShowAdFinish", "");
        Game.Menu.messagePopup.ButtonPressed(0);
        Assert.Equal(100, SaveManager.Instance.GetTotalCollectedCoins());
        Assert.Equal(1, SaveManager.Instance.ExpandSave_Get_firstGetCoinsForAD());
        // The daily draw pays after its confirm and a 1.6 second wait, taking coins from 100 to
        // 150 and marking the first day.
        gift.DayGift();
        Game.Menu.messagePopup.ButtonPressed(0);
        EngineLoop.Run(1.6f);
        Assert.Equal(150, SaveManager.Instance.GetTotalCollectedCoins());
        Assert.Equal(1, SaveManager.Instance.ExpandSave_Get_FirstDay());
    }

    [Fact]
    public void TheGiftPackRotatesForCoinsAndSellsOutAfterTheDailyPurchases()
    {
        Game.Start();
        GiftPackGui pack = Open<GiftPackGui>();
        Assert.Equal("svCoin1200", pack.currentProduct.productId);
        // Changing from svCoin1200 to svCoin0800 costs the swap price, leaving 30 of 50, so
        // GiftPackSwapCost is 20 here.
        pack.changeBtn.Press();
        Assert.Equal("svCoin0800", pack.currentProduct.productId);
        Assert.Equal(30, SaveManager.Instance.GetTotalCollectedCoins());

        // Pressing buy alone spends nothing beyond the swap.
        pack.buyBtn.Press();
        Assert.Equal(50 - GameStart.GiftPackSwapCost, SaveManager.Instance.GetTotalCollectedCoins());
        // svCoin0800 adds 800 (30 to 830) and svBulb_0 grants Bulb. After both, the pack has no
        // product left.
        Device.Send("BuySuccess", "svCoin0800");
        Device.Send("BuySuccess", "svBulb_0");
        Assert.Equal(830, SaveManager.Instance.GetTotalCollectedCoins());
        Assert.True(SaveManager.Instance.HasOwnedCharacter(CharacterId.Bulb));
        Assert.Null(pack.currentProduct);
    }

    [Fact]
    public void TheSlotMachineGivesOneFreeSpinADayThenPaidSpinsAtRisingPrices()
    {
        Game.Start();
        OneArmGui oneArm = Open<OneArmGui>();
        OneArmMachine machine = oneArm.oneAramMachine;
        // b0 disables itself and shows the handler with its reels.
        machine.b0_btn.Press();
        Assert.False(machine.b0_btn.interactable);
        Assert.True(machine.handler.gameObject.activeSelf);
        EngineLoop.Run(1);
        OneArmSlot reel = machine.handler.slots[0];
        // Skip(1) pairs item i+1 with item i, so each neighbouring pair must sit contentHeight
        // plus spacing apart, to two decimals.
        Assert.All(reel.contentList.Skip(1), (c, i) => Assert.Equal(reel.contentHeight + reel.spacing, reel.contentList[i].transform.localPosition.y - c.transform.localPosition.y, 2));
        // The free spin leaves the three paid spins untouched. Its prize is more than 50 coins,
        // three shields, Ox or Mia.
        machine.b1_btn.Press();
        Assert.Equal(3, machine.ResidueDegree);
        FinishSpin(machine);
        int afterFree = SaveManager.Instance.GetTotalCollectedCoins();
        Assert.True(afterFree > 50 || SaveManager.Instance.GetPlayerNextLevelShieldCount() == 3 || SaveManager.Instance.HasOwnedCharacter(CharacterId.Ox) || SaveManager.Instance.HasOwnedCharacter(CharacterId.Mia));

        // With every coin removed, a paid spin cannot start and the count stays at 3.
        SaveManager.Instance.ReduceCoins(afterFree);
        machine.b1_btn.Press();
        Assert.Equal(3, machine.ResidueDegree);
        // The price rises 10, 15, 20. Each round funds exactly that price and expects 0 left, so
        // each spin charges the shown price.
        foreach (int price in new[] { 10, 15, 20 })
        {
            Assert.Equal(price, machine.CoinPerTime);
            SaveManager.Instance.ReduceCoins(SaveManager.Instance.GetTotalCollectedCoins());
            SaveManager.Instance.AddCoinsOutsideOfStage(price);
            machine.b1_btn.Press();
            Assert.Equal(0, SaveManager.Instance.GetTotalCollectedCoins());
            EngineLoop.Run(1);
            FinishSpin(machine);
        }
        // Three paid spins use up the count and disable the spin button.
        Assert.Equal(0, machine.ResidueDegree);
        Assert.False(machine.b1_btn.interactable);
    }

    [Fact]
    public void ANewDayGivesBackTheFreeSpinThePaidSpinsTheGiftPackAndTheFullPrices()
    {
        Game.Start();
        // Yesterday's state is set up: lottery used, no paid spins, no gift pack buys left, and
        // the per80 discount on. Registering a launch one day back makes the restart a new day.
        SaveManager.Instance.DailyChallengeSave_Set_dayCanDrawLottery(false);
        SaveManager.Instance.DailyChallengeSave_Set_residueDegree(0);
        SaveManager.Instance.DailyChallengeSave_Set_buyGiftPack(0);
        CheckGameStatus.Instance.Discounting = true;
        CheckGameStatus.Instance.DiscountRate = (int)ProductRate.per80;
        SaveManager.Instance.RegisterGameLaunch(System.DateTime.Now.AddDays(-1).ToBinary());
        Game.Start();

        OneArmMachine machine = Open<OneArmGui>().oneAramMachine;
        // The new day restores the free draw, three spins and a gift pack product. The small coin
        // pack shows its full price and no discount tag.
        Assert.True(machine.DayCanDrawLottery);
        Assert.Equal(3, machine.ResidueDegree);
        Assert.NotNull(Open<GiftPackGui>().currentProduct);
        StoreItem small = Open<StoreGui>().storeItemParent.GetComponentInChildren<StoreItem>();
        Assert.Equal(Products.SmallCoinPack, small.productToBuy);
        Assert.Equal("6¥", small.buyText.text);
        Assert.False(small.countTag.gameObject.activeSelf);
    }

    /// <summary>Stops the reels and takes the prize, as the player does once a spin runs.</summary>
    private static void FinishSpin(OneArmMachine machine)
    {
        machine.handler.stop_btn.Press();
        // Eight seconds let the reels come to rest before the prize is taken.
        EngineLoop.Run(8);
        machine.handler.gain_btn.Press();
        EngineLoop.Step();
    }

    [Fact]
    public void AGiftPoolDrawsByWeightAndGrantsTheDrawnGift()
    {
        int granted = -1;
        GiftPool pool = new GiftPool();
        // Of a weight-0 and a weight-5 unit, only the second can be drawn. After ranges are
        // assigned, DoSelectGiftUnit returns index 1 and DoGainGiftUnit runs its action.
        pool.AddGiftUnit(new GiftUnit(0, () => granted = 0));
        pool.AddGiftUnit(new GiftUnit(5, () => granted = 1));
        pool.AssignGfitUnitRange();
        Assert.Equal(1, pool.DoSelectGiftUnit());
        pool.DoGainGiftUnit();
        Assert.Equal(1, granted);
    }
}
