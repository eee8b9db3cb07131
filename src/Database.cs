/*
 * Holds level packs, characters and colours set on the component, and Awake publishes it as
 * Instance, which the lookups rely on. Each lookup scans its array and takes the first entry whose
 * key matches.
 */
using System;
using UnityEngine;

/// <summary>The game's tables: level packs, characters with their ball prefabs, and the UI colours.</summary>
public class Database : MonoBehaviour
{
	[Serializable]
	public class CharacterEntry
	{
		public CharacterId id;

		public CharacterConfig character;
	}

	[Serializable]
	public class ColorEntry
	{
		public ColorType type;

		public Color color;
	}

	public static Database Instance { get; private set; }

	public LevelPack[] levelPacks;

	public CharacterEntry[] characters;

	public ColorEntry[] colors;

	void Awake()
	{
		Instance = this;
	}

	public CharacterEntry[] GetAllCharacters()
	{
		return characters;
	}

	public CharacterConfig GetBallPrefab(CharacterId id)
	{
		// An id without an entry makes Array.Find return null, so reading .character throws
		// NullReferenceException; GetColor below does the same for a missing colour.
		return Array.Find(characters, c => c.id == id).character;
	}

	public CharacterConfig GetCharacterconfigById(CharacterId id)
	{
		return GetBallPrefab(id);
	}

	public Color GetColor(ColorType colorType)
	{
		return Array.Find(colors, c => c.type == colorType).color;
	}
}
