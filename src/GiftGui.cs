/*
 * A store menu panel shows the player's coin total, keeps it current with a once-per-second loop
 * while open, and routes purchases, offer-wall launches and reward payouts. Purchase buttons pass
 * a product id string to Plugin_Miririo. Coin grants go through SaveManager, refresh the label,
 * may show a popup and increment a coin analytics event. The daily gift shows a prompt, then after
 * 1.5 seconds grants a fixed first-claim amount or a random one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class GiftGui : MenuPanel
{
	/// <summary>
	/// Set in Awake, so it holds the most recently awoken GiftGui.
	/// </summary>
	public static GiftGui instance;

	public Text coinsText;

	public Animator offerWallButtonAnimator;

	private Dictionary<string, string> productPrices = new Dictionary<string, string>();

	private static Action<int> ik;

	private void Awake()
	{
		GiftGui.instance = this;
	}

	/// <summary>
	/// True once productPrices holds at least one entry.
	/// </summary>
	private bool PricesDownloaded
	{
		get
		{
			return this.productPrices.Count > 0;
		}
	}

	public override void OnOpened(Hashtable data)
	{
		base.OnOpened(data);
		this.RefreshCoins();
		// Loops forever until OnWillClose calls StopAllCoroutines.
		StartCoroutine(this.UpdateCoins());
		// The coin total is rounded down by AnalyticsManager.RoundDown with 10, and prefixing
		// string.Empty turns it into a string.
		AnalyticsManager.LogEvent("StorePressed", "totalCoins", string.Empty + AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10));
		NotEnoughCoinsPopup.isNotEnoughOpen = false;
	}

	public override void OnWillClose()
	{
		base.OnWillClose();
		// Ends the UpdateCoins loop started in OnOpened.
		StopAllCoroutines();
		RiseUp riseUp = RiseUp.instance;
		if (riseUp != null)
		{
			riseUp.SlideUp();
		}
	}

	public override void RefreshCoins()
	{
		this.coinsText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
	}

	public void ButtonOfferWall()
	{
		// The blocker stays up until the connectivity callback runs, which hides it on both
		// outcomes.
		WaitingBlocker.Instance.ShowWaitingBlocker();
		InternetChecker.Instance.IsConnected(delegate(bool connected)
		{
			WaitingBlocker.Instance.HideWaitingBlocker();
			if (connected)
			{
				AdvertManager.Instance.LaunchOfferWall("coin");
				AnalyticsManager.LogEvent("OfferWallButtonPressed", null);
			}
			else
			{
				this.MenuSystem.ShowNoConnectionDialog();
				AnalyticsManager.LogEvent("NoInternetConnection", null);
			}
	   });
	}

	private IEnumerator UpdateCoins()
	{
		for (;;)
		{
			this.RefreshCoins();
			yield return new WaitForSeconds(1f);
		}
	}

	public void BuyGift()
	{
		Plugin_Miririo.Instance.Buy("CoinGift");
	}

	public void BuyGift_1()
	{
		Plugin_Miririo.Instance.Buy("FreeCheckpointsGift");
	}

	public void BuyGift_2()
	{
		Plugin_Miririo.Instance.Buy("PermanentShieldGift");
	}

	public void AddCoins(int amount)
	{
		SaveManager.Instance.AddCoinsOutsideOfStage(amount);
		this.RefreshCoins();
		string message = string.Format(LanguageManager.Instance.GetTextValue("Store.Popup.CoinsBought.Message"), amount);
		string okButton = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
		// One green OK button; its callback closes the popup and calls PassiveLoad only when
		// Plugin_Miririo reports a delayed event.
		MenuSystem.ShowPopupMessage(MessagePopup.IconType.Coins, message, 1, new Color[]
		{
			Database.Instance.GetColor(ColorType.ButtonGreen)
		}, new string[]
		{
			okButton
		}, delegate(int index)
		{
			this.MenuSystem.popupLayer.CloseCurrent();
			if (Plugin_Miririo.Instance.hasDelayEvent)
			{
				Plugin_Miririo.Instance.PassiveLoad();
			}
		});
		PluginManager.Instance.Analytics.IncrementEvent(GooglePlayEvents.CoinsPurchased.ToString(), amount);
		// Returns to the previous screen right after the popup is requested.
		ButtonBackToPreviousScreen();
	}

	public void AddCoins_ad(int amount)//视频获得奖励按钮执行方法
	{
		// Same grant as AddCoins, but with a fixed reward message and no back navigation.
		SaveManager.Instance.AddCoinsOutsideOfStage(amount);
		this.RefreshCoins();
		string message = LanguageManager.Instance.GetTextValue("Popup.Generic.RewardVideoSucces");
		string okButton = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
		MenuSystem.ShowPopupMessage(MessagePopup.IconType.Coins, message, 1, new Color[]
		{
			Color.green
		}, new string[]
		{
			okButton
		}, delegate(int index)
		{
			MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
		});
		PluginManager.Instance.Analytics.IncrementEvent(GooglePlayEvents.CoinsPurchased.ToString(), amount);
	}

	public void DayGift()//每日登陆奖励方法                                     
	{
		// Fixed text, not looked up through LanguageManager like the other popups.
		string message = "每日登录抽奖得金币！";
		string drawButton = "立即抽奖";
		MenuSystem.ShowPopupMessage(MessagePopup.IconType.Coins, message, 1, new Color[]
		{
			Color.green
		}, new string[]
		{
			drawButton
		}, delegate(int index)
		{
			MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
			// Invoke finds GiftCoins by its name string, so renaming that method silently breaks
			// this delayed call.
			Invoke("GiftCoins", 1.5f);
		});
	}

	public void GiftCoins()
	{
		// On the first claim the flag is not 1, so it is set to 1 and 50 coins are granted. Every
		// later claim rolls randomly instead.
		if (SaveManager.Instance.ExpandSave_Get_FirstDay() != 1)
		{
			SaveManager.Instance.ExpandSave_Set_FirstDay(1);
			this.AddCoins(50);
		}
		else
		{
			// Range with ints excludes 100, so roll is 0..99 and exactly one branch below matches:
			// 10% give 10 coins, 20% give 20, 40% give 30, 20% give 40, 10% give 50.
			int roll = UnityEngine.Random.Range(0, 100);
			if (roll < 10)
			{
				this.AddCoins(10);
			}
			if (roll >= 10 && roll < 30)
			{
				this.AddCoins(20);
			}
			if (roll >= 30 && roll < 70)
			{
				this.AddCoins(30);
			}
			if (roll >= 70 && roll < 90)
			{
				this.AddCoins(40);
			}
			if (roll >= 90 && roll < 100)
			{
				this.AddCoins(50);
			}
		}
	}

	/// <summary>
	/// Sets the animator's "Appear" bool; a missing animator is ignored.
	/// </summary>
	public void AnimatinOfferWallOpen()
	{
		if (this.offerWallButtonAnimator != null)
		{
			this.offerWallButtonAnimator.SetBool("Appear", true);
		}
	}

	public void AnimatinOfferWallHide()
	{
		if (this.offerWallButtonAnimator != null)
		{
			this.offerWallButtonAnimator.SetBool("Appear", false);
		}
	}

	/// <summary>
	/// Grants coins and logs analytics with no popup or navigation.
	/// </summary>
	public void addcoin_double(int amount)
	{
		SaveManager.Instance.AddCoinsOutsideOfStage(amount);
		this.RefreshCoins();
		PluginManager.Instance.Analytics.IncrementEvent(GooglePlayEvents.CoinsPurchased.ToString(), amount);
	}
}
