using System.Collections;
using UnityEngine.UI;

/// <summary>Tells how many coins the player is short; while it is open, play and purchases wait.</summary>
public class NotEnoughCoinsPopup : MenuPanel
{
	public static bool isNotEnoughOpen;

	public Text differenceText;

	public override void OnOpened(Hashtable data)
	{
		base.OnOpened(data);
		isNotEnoughOpen = true;
		differenceText.text = data["difference"].ToString();
	}

	public override void OnWillClose()
	{
		base.OnWillClose();
		isNotEnoughOpen = false;
	}
}
