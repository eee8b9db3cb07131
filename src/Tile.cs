using UnityEngine;

/// <summary>A tile placed in the level.</summary>
public class Tile : MonoBehaviour
{
	public TileData data;
}
