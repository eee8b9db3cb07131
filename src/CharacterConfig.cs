using UnityEngine;

/// <summary>A character's ball prefab: its sprite, and whether it is a zodiac ball or only won by video.</summary>
public class CharacterConfig : MonoBehaviour
{
	public string spriteResourceName;

	public bool zodiac;

	public bool onlyVideoAd;
}
