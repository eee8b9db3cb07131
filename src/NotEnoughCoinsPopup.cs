using System.Collections;

/// <summary>Tells that the player's coins are short; while it is open, play and purchases wait.</summary>
public class NotEnoughCoinsPopup : MenuPanel
{
	public static bool isNotEnoughOpen;

	public override void OnOpened(Hashtable data)
	{
		base.OnOpened(data);
		isNotEnoughOpen = true;
	}

	public override void OnWillClose()
	{
		base.OnWillClose();
		isNotEnoughOpen = false;
	}
}
