/*
 * Menu panel whose only behavior is GoMainMenu, which opens the assigned mainMenu panel through
 * ButtonOpenScreen. Its overrides only call their base versions.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WatiGui : MenuPanel
{
	public MenuPanel mainMenu;

	public void GoMainMenu()
	{
		Debug.Log(GetType().Name + "GoMainMenu");
		ButtonOpenScreen(mainMenu);
	}

	public override void OnOpened(Hashtable data)
	{
		base.OnOpened(data);
	}

	public override void OnWillClose()
	{
		base.OnWillClose();
	}

    public override void RefreshCoins()
    {
        base.RefreshCoins();
    }
}
