using System.Collections;
using UnityEngine.UI;

/// <summary>Tells that a level pack is locked: the stars it asks for against the stars collected.</summary>
public class PackLockedPopup : MenuPanel
{
	public Text starsText;

	public override void OnOpened(Hashtable data)
	{
		base.OnOpened(data);
		starsText.text = data["collectedStars"] + "/" + data["stars"];
	}
}
