using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One layer of the menu system: each panel opens over the last, and CloseCurrent closes the top
/// one and returns to the one below. A screen layer closes the screen below while another is over
/// it and opens it again on return; a popup layer leaves the popups below open. screenPrefabs lists
/// the layer's panels for callers that open them by index.
/// </summary>
public class PanelManager : MonoBehaviour
{
	public MenuPanel[] screenPrefabs;

	/// <summary>True for a popup layer, whose panels stay open under the one over them.</summary>
	public bool keepPanelsBelowOpen;

	private readonly List<MenuPanel> openPanels = new List<MenuPanel>();

	public MenuPanel CurrentlyOpen
	{
		get { return openPanels.Count > 0 ? openPanels[openPanels.Count - 1] : null; }
	}

	/// <summary>The open panels, the bottom one first.</summary>
	public IList<MenuPanel> OpenPanels
	{
		get { return openPanels.AsReadOnly(); }
	}

	public void OpenPanel(MenuPanel panel, Hashtable data = null, float delay = 0)
	{
		if (delay > 0f)
		{
			StartCoroutine(OpenAfter(panel, data, delay));
			return;
		}
		if (panel == null)
		{
			return;
		}
		MenuPanel below = CurrentlyOpen;
		if (below == panel)
		{
			panel.OnOpened(data);
			return;
		}
		openPanels.Remove(panel);
		if (below != null && !keepPanelsBelowOpen)
		{
			below.OnWillClose();
		}
		openPanels.Add(panel);
		panel.gameObject.SetActive(true);
		panel.OnOpened(data);
	}

	private IEnumerator OpenAfter(MenuPanel panel, Hashtable data, float delay)
	{
		yield return new WaitForSeconds(delay);
		OpenPanel(panel, data);
	}

	public void CloseCurrent()
	{
		MenuPanel current = CurrentlyOpen;
		if (current == null)
		{
			return;
		}
		openPanels.RemoveAt(openPanels.Count - 1);
		current.OnWillClose();
		MenuPanel.OnClosedEvent();
		if (CurrentlyOpen != null && !keepPanelsBelowOpen)
		{
			CurrentlyOpen.OnOpened(null);
		}
	}
}
