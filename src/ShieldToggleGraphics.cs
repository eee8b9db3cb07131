using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shield pack to buy before a stage: its shields and its price; turning it on or off tells
/// GameController. A pack that costs more than the coins opens the not-enough-coins popup and stays off.
/// </summary>
public class ShieldToggleGraphics : MonoBehaviour
{
	public int shieldValue;

	public int coinValue;

	public Toggle toggle;

	public NotEnoughCoinsPopup notEnoughCoinsPopup;

	void Start()
	{
		toggle.onValueChanged.AddListener(OnValueChanged);
	}

	private void OnValueChanged(bool isOn)
	{
		int coins = SaveManager.Instance.GetTotalCollectedCoins();
		if (isOn && coins < coinValue)
		{
			toggle.SetIsOnWithoutNotify(false);
			Hashtable options = new Hashtable();
			options.Add("difference", coinValue - coins);
			MenuController.Instance.MenuSystem.popupLayer.OpenPanel(notEnoughCoinsPopup, options, 0f);
			return;
		}
		GameController.Instance.onShieldPackSelection(this);
	}
}
