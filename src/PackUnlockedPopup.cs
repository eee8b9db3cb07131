using System.Collections;
using UnityEngine.UI;

/// <summary>Tells that a level pack has been unlocked: its name, and the stars it would have asked for.</summary>
public class PackUnlockedPopup : MenuPanel
{
	public Text levelPackNameText;

	public Text starsText;

	public override void OnOpened(Hashtable data)
	{
		base.OnOpened(data);
		levelPackNameText.text = (string)data["levelPackName"];
		starsText.text = data["neededStars"].ToString();
	}
}
