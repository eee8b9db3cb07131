/*
 * Exercises character buying and the coin and product store through the menus, with a billing stub
 * and device callbacks standing in for real payments. Characters are reached by scrolling the
 * zodiac-ordered list, then bought with coins, picked if already owned, or refused with a
 * shortfall popup. Store items are checked for discounted variants, prices and badges, and
 * purchases only pay out when the device callback arrives. Owned one-off products drop out of the
 * store, and the one-month pass cannot be bought again within thirty days of the last purchase.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterStoreTests : TestScene
{
    private static CharacterSelectGui OpenCharacterSelect()
    {
        Game.Find<LevelSelectGui>().ButtonOpenScreen(Game.Find<CharacterSelectGui>());
        // Three seconds of engine time let the screen's open animation and the list layout settle
        // before the caller reads them.
        EngineLoop.Run(3);
        return Game.Find<CharacterSelectGui>();
    }

    private static void ScrollTo(CharacterSelectGui select, CharacterId id)
    {
        // The list order here is the one the scroll rect uses, so an id's index in it sets the
        // scroll position.
        var ids = select.CorrectGetAllCharacters_byChineseZodiac().Select(c => c.id).ToList();
        select.scrollRectSnapComponent.DragBegin();
        // Index over count minus one maps the first entry to 0 and the last to exactly 1, e.g.
        // index 3 of 13 entries gives 0.25.
        select.scrollRect.horizontalNormalizedPosition = ids.IndexOf(id) / (float)(ids.Count - 1);
        // Wrapping the position change in a drag lets the snap component settle on that entry
        // after the one-second run below.
        select.scrollRectSnapComponent.DragEnd();
        EngineLoop.Run(1);
    }

    [Fact]
    public void ACharacterIsBoughtWithCoinsThenUsedAndShortCoinsAreRefused()
    {
        Game.Start();
        CharacterSelectGui select = OpenCharacterSelect();
        // A fresh save starts on the blob.
        Assert.Equal("Blob", select.characterNameText.text);

        ScrollTo(select, CharacterId.Kid);
        Assert.Equal("Kid", select.characterNameText.text);
        Assert.Equal("200金币", select.buyButtonText.text);
        select.Buy();
        Assert.IsType<NotEnoughCoinsPopup>(Game.Popup);
        // A fresh save holds 50 coins, so the popup shows the shortfall: 200 − 50 = 150.
        Assert.Equal("150", Game.Texts(Game.Popup));
        Assert.False(SaveManager.Instance.HasOwnedCharacter(CharacterId.Kid));
        Game.Popup.ButtonCloseCurrentPopup();

        // Now 250 coins: the purchase costs 200 and leaves 50, and the bought character becomes
        // the one in use.
        SaveManager.Instance.AddCoinsOutsideOfStage(200);
        select.Buy();
        EngineLoop.Step();
        Assert.Equal(50, SaveManager.Instance.GetTotalCollectedCoins());
        Assert.True(SaveManager.Instance.HasOwnedCharacter(CharacterId.Kid));
        Assert.Equal(CharacterId.Kid, SaveManager.Instance.GetUsedCharacter());

        ScrollTo(select, CharacterId.Blob);
        // Buying an owned character only selects it; the coin total stays at 50.
        select.Buy();
        Assert.Equal(CharacterId.Blob, SaveManager.Instance.GetUsedCharacter());
        Assert.Equal(50, SaveManager.Instance.GetTotalCollectedCoins());

        CharacterId last = select.CorrectGetAllCharacters_byChineseZodiac().Last().id;
        ScrollTo(select, last);
        // Scrolling to the last entry must land at 1 exactly and show its name, with no errors
        // logged.
        Assert.Equal(1f, select.scrollRect.horizontalNormalizedPosition);
        Assert.Equal(last.ToString(), select.characterNameText.text);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AVideoForACharacterNeedsAConnectionAndGrantsNothingWithoutOne()
    {
        Game.Start();
        CharacterSelectGui select = OpenCharacterSelect();
        ScrollTo(select, CharacterId.Mia);
        select.BuySelectedCharacterWithVideo();
        Assert.False(SaveManager.Instance.HasOwnedCharacter(CharacterId.Mia));
        Assert.Equal("No internet connection.", Game.Menu.messagePopup.messageText.text);
        // Without a connection only a message is shown; no reward video is requested and nothing
        // is granted.
        Assert.DoesNotContain("ShowRewardVideo", AdvertManager.Instance.requests);
    }

    [Fact]
    public void TheStoreSellsTheDiscountedVariantAndGrantsOnlyOnTheDevicesCallback()
    {
        Game.Start();
        // With the 80 rate set, the coin pack is sold as its D80 product at the lower price with a
        // discount badge.
        CheckGameStatus.Instance.DiscountRate = (int)ProductRate.per80;
        Game.Find<MainMenuGui>().ButtonOpenScreen(Game.Find<StoreGui>());
        EngineLoop.Run(1);
        StoreItem[] items = Game.Find<StoreGui>().storeItemParent.GetComponentsInChildren<StoreItem>();
        StoreItem small = items[0];
        Assert.Equal(Products.D80_SmallCoinPack, small.productToBuy);
        Assert.Equal("4.8¥", small.buyText.text);
        Assert.Equal("8", small.countTag.DiscountText.text);
        StoreItem oneMonth = items.Single(i => i.name.StartsWith("OneMonthNoAd"));
        Assert.Equal(Products.OneMonthNoAd, oneMonth.productToBuy);
        Assert.Equal("6¥", oneMonth.buyText.text);
        // The one-month pass keeps its full product and price, and its discount badge is hidden.
        Assert.False(oneMonth.countTag.gameObject.activeSelf);
        small.gameObject.SetActive(false);
        EngineLoop.Step();
        small.gameObject.SetActive(true);
        // Disabling and re-enabling the item must leave a gradient on its price text.
        Assert.NotNull(small.buyText.GetComponent<BaseGradient>());

        small.ButtonBuyPressed();
        var billing = (Microtransactions.UnpaidStore)PluginManager.Instance.Microtransactions;
        Assert.Equal(new[] { "D80_SmallCoinPack" }, billing.requested);
        // Pressing buy only sends the request to the billing stub; coins stay at 50 until the
        // device reports success.
        Assert.Equal(50, SaveManager.Instance.GetTotalCollectedCoins());

        Device.Send("BuySuccess", "D80_SmallCoinPack");
        // The success callback adds 400 coins: 50 + 400 = 450, and a message confirms it.
        Assert.Equal(450, SaveManager.Instance.GetTotalCollectedCoins());
        Assert.Equal("You got 400 coins.", Game.Menu.messagePopup.messageText.text);
    }

    [Fact]
    public void APaidPackPurchaseUnlocksThePackNamesItAndLeavesTheStore()
    {
        Game.Start();
        SaveManager.Instance.RegisterTutorialCompleted();
        CheckGameStatus.Instance.DiscountRate = (int)ProductRate.per90;
        StoreGui store = Game.Find<StoreGui>();
        Game.Find<MainMenuGui>().ButtonOpenScreen(store);
        EngineLoop.Run(1);
        var billing = (Microtransactions.UnpaidStore)PluginManager.Instance.Microtransactions;
        // Makes the billing stub answer the next request as paid, so the purchase completes
        // without a device callback.
        billing.AnswerPaid();
        StoreItem[] items = store.storeItemParent.GetComponentsInChildren<StoreItem>();
        Assert.Equal(Products.D90_UnlockAllCharacter, items.Single(i => i.name.StartsWith("UnlockAllCharacter")).productToBuy);
        items.Single(i => i.productToBuy == Products.D90_UnlockPack2).ButtonBuyPressed();
        EngineLoop.Run(1);

        Assert.Equal(new[] { "D90_UnlockPack2" }, billing.requested);
        Assert.IsType<PackUnlockedPopup>(Game.Popup);
        Assert.Equal("Pack 2 | 6", Game.Texts(Game.Popup));
        // Once unlocked, the pack's item is removed from the store, while the popup names the
        // pack.
        Assert.DoesNotContain(store.storeItemParent.GetComponentsInChildren<StoreItem>(), i => i.productToBuy == Products.D90_UnlockPack2);
        Game.Menu.popupLayer.CloseCurrent();
        store.ButtonBackToPreviousScreen();
        Game.Find<MainMenuGui>().ButtonPlayPressed();
        EngineLoop.Run(2);
        Game.Find<LevelSelectGui>().ButtonNextLevelPack();
        EngineLoop.Run(2);
        // Moving to pack 2 in level select shows no locked-pack popup, since the purchase unlocked
        // it.
        Assert.Null(Game.Popup);
    }

    [Fact]
    public void EachProductIsGrantedByItsCallbackAndOwnedOnesLeaveTheStore()
    {
        Game.Start();
        StoreGui store = Game.Find<StoreGui>();
        Game.Find<MainMenuGui>().ButtonOpenScreen(store);
        EngineLoop.Run(1);

        Device.Send("BuySuccess", "LargeCoinPack");
        Device.Send("BuySuccess", "FreeCheckpoints");
        Device.Send("BuySuccess", "PermanentShield");
        Device.Send("BuySuccess", "UnlockCharacter12");
        EngineLoop.Run(1);

        SaveManager save = SaveManager.Instance;
        // The 50 starting coins plus the large coin pack give 1250.
        Assert.Equal(1250, save.GetTotalCollectedCoins());
        // The free-checkpoints product also grants the bonus ad removal.
        Assert.True(save.IsFreeCheckpointsGranted() && save.IsBonusRemoveAdsGiven());
        Assert.Equal(1, save.ExpandSave_Get_PermanentShield());
        // The single character-unlock product grants every zodiac character.
        Assert.True(GameStart.Zodiac.All(save.HasOwnedCharacter));
        var left = store.storeItemParent.GetComponentsInChildren<StoreItem>().Select(i => i.productToBuy).ToList();
        Assert.DoesNotContain(Products.FreeCheckpoints, left);
        Assert.DoesNotContain(Products.RemoveAds, left);
        // One-off products leave the store once owned, but the consumable coin pack stays on sale.
        Assert.Contains(Products.LargeCoinPack, left);
    }

    [Fact]
    public void TheOneMonthNoAdPassIsNotSoldAgainWithinThirtyDays()
    {
        Game.Start();
        // Marks the pass as bought 29 days ago, one day inside its thirty-day span.
        SaveManager.Instance.ExpandSave_Set_LastBuyGoods(System.DateTime.Now.AddDays(-29));
        StoreGui store = Game.Find<StoreGui>();
        Game.Find<MainMenuGui>().ButtonOpenScreen(store);
        EngineLoop.Run(1);
        StoreItem pass = store.storeItemParent.GetComponentsInChildren<StoreItem>().Single(i => i.productToBuy == Products.OneMonthNoAd);
        var billing = (Microtransactions.UnpaidStore)PluginManager.Instance.Microtransactions;
        System.DateTime expiry = System.DateTime.Now.AddDays(1);
        // The tip shows the expiry as last purchase plus thirty days, which is one day from now.
        Assert.Equal("到期时间:" + expiry.Month + "月" + expiry.Day + "日", pass.GetComponent<OneMonthTip>().timeTipText.text);

        pass.ButtonBuyPressed();
        // Within the span the press is ignored and nothing reaches billing.
        Assert.Empty(billing.requested);
        SaveManager.Instance.ExpandSave_Set_LastBuyGoods(System.DateTime.Now.AddDays(-31));
        pass.ButtonBuyPressed();
        // At 31 days the span has passed and the pass can be requested again.
        Assert.Equal(new[] { "OneMonthNoAd" }, billing.requested);
    }
}
