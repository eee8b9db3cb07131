/*
 * Opens the message popup on the popup layer, with its icon, text, buttons and callback packed in
 * a Hashtable under MessagePopup's keys. It builds the stock dialogs from localized texts: no
 * connection, rate it, coins received and ad failed. The callback of each of these dialogs first
 * closes the top popup. WaitLoadAd opens the ad blocker, and LoadAdFailed takes it down only while
 * it is the top popup.
 */
using System;
using System.Collections;
using SmartLocalization;
using UnityEngine;

/// <summary>
/// A scene's menus: the screens (guiLayer) and the popups over them (popupLayer), with the shared
/// message popup and the waiting-for-an-ad blocker.
/// </summary>
public class MenuSystem : MonoBehaviour
{
	public const string StoreUrl = "market://details?id=com.dalbetra.game";

	public PanelManager guiLayer;

	public PanelManager popupLayer;

	public MessagePopup messagePopup;

	public MenuPanel waitAdBlocker;

	public void ShowPopupMessage(MessagePopup.IconType iconType, string message, int buttonCount, Color[] buttonColors, string[] buttonTexts, Action<int> onButtonPressed)
	{
		// buttonCount, buttonColors and buttonTexts must agree, because MessagePopup reads
		// colors[i] and texts[i] for each i below buttonCount.
		Hashtable data = new Hashtable();
		data[MessagePopup.IconKey] = iconType;
		data[MessagePopup.MessageKey] = message;
		data[MessagePopup.ButtonCountKey] = buttonCount;
		data[MessagePopup.ButtonColorsKey] = buttonColors;
		data[MessagePopup.ButtonTextsKey] = buttonTexts;
		data[MessagePopup.CallbackKey] = onButtonPressed;
		popupLayer.OpenPanel(messagePopup, data);
	}

	public void ShowNoConnectionDialog()
	{
		ShowPopupMessage(MessagePopup.IconType.Alert, LanguageManager.Instance.GetTextValue("Popup.NoConnection.Message"), 1,
			new Color[] { Color.green }, new string[] { LanguageManager.Instance.GetTextValue("Popup.Generic.Ok") },
			(int button) => popupLayer.CloseCurrent());
	}

	/// <summary>Asks for a rating; either answer closes the popup and the question is not asked again.</summary>
	public void ShowRateItDialog()
	{
		ShowPopupMessage(MessagePopup.IconType.Question, LanguageManager.Instance.GetTextValue("Popup.RateIt.Message"), 2,
			new Color[] { Color.green, Color.grey },
			new string[] { LanguageManager.Instance.GetTextValue("Popup.RateIt.Rate"), LanguageManager.Instance.GetTextValue("Popup.RateIt.Later") },
			(int button) => {
				popupLayer.CloseCurrent();
				// This is set for either button, so pressing Later also stops the question from
				// being asked again.
				SaveManager.Instance.SetRateItSuppressed(true);
				// Button 0 is Rate, the first of the two texts.
				if (button == 0)
				{
					Application.OpenURL(StoreUrl);
				}
			});
	}

	/// <summary>Tells the player how many coins were received.</summary>
	public void GetCoins(int amount)
	{
		ShowPopupMessage(MessagePopup.IconType.Coins, string.Format(LanguageManager.Instance.GetTextValue("Store.Popup.CoinsBought.Message"), amount), 1,
			new Color[] { Color.green }, new string[] { LanguageManager.Instance.GetTextValue("Popup.Generic.Ok") },
			(int button) => popupLayer.CloseCurrent());
	}

	public void WaitLoadAd()
	{
		popupLayer.OpenPanel(waitAdBlocker);
	}

	public void LoadAdFailed()
	{
		// The check keeps the close from dropping some other popup when the blocker is not on top.
		if (popupLayer.CurrentlyOpen == waitAdBlocker)
		{
			popupLayer.CloseCurrent();
		}
		ShowPopupMessage(MessagePopup.IconType.Alert, LanguageManager.Instance.GetTextValue("Popup.AdFailed.Message"), 1,
			new Color[] { Color.green }, new string[] { LanguageManager.Instance.GetTextValue("Popup.Generic.Ok") },
			(int button) => popupLayer.CloseCurrent());
	}
}
