using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A screen or popup of the menu system. Its Animator's "Open" bool shows and hides it; the layer
/// (PanelManager) that opens it calls OnOpened, and OnWillClose when it closes.
/// </summary>
[RequireComponent(typeof(Animator))]
public class MenuPanel : MonoBehaviour
{
	/// <summary>Raised when a panel has been closed.</summary>
	public static Action OnClosedEvent = delegate { };

	public GameObject[] initiallySelected;

	private MenuSystem menuSystemValue;

	public Animator Animator
	{
		get { return GetComponent<Animator>(); }
	}

	/// <summary>The menu system this panel belongs to: the one above it, else the menu controller's.</summary>
	public MenuSystem MenuSystem
	{
		get
		{
			if (menuSystemValue == null)
			{
				menuSystemValue = GetComponentInParent<MenuSystem>();
			}
			if (menuSystemValue == null && MenuController.Instance != null)
			{
				menuSystemValue = MenuController.Instance.MenuSystem;
			}
			return menuSystemValue;
		}
		set { menuSystemValue = value; }
	}

	protected MenuSystem menuSystem
	{
		get { return MenuSystem; }
	}

	public virtual void OnOpened(Hashtable data)
	{
		Animator.SetBool("Open", true);
		if (initiallySelected != null && initiallySelected.Length > 0)
		{
			EventSystem.current.SetSelectedGameObject(initiallySelected[0]);
		}
	}

	public virtual void OnWillClose()
	{
		Animator.SetBool("Open", false);
	}

	public virtual void RefreshCoins()
	{
	}

	public void ButtonOpenScreen(MenuPanel panel)
	{
		MenuSystem.guiLayer.OpenPanel(panel);
	}

	public void ButtonBackToPreviousScreen()
	{
		MenuSystem.guiLayer.CloseCurrent();
	}

	public void ButtonCloseCurrentPopup()
	{
		MenuSystem.popupLayer.CloseCurrent();
	}
}
