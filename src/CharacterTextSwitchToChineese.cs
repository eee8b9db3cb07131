using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Shows a character's name in the loaded language on this object's Text.</summary>
public class CharacterTextSwitchToChineese : MonoBehaviour
{
	public void UpdateName(CharacterId id)
	{
		GetComponent<Text>().text = LanguageManager.Instance.GetTextValue("Character.Name." + id);
	}
}
