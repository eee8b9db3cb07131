using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A level: its tiles as data and as Tile objects under it. A level resource is a text file: the
/// first line "columns rows", then one tile a line, "index height", with " coin" for a tile that
/// carries a coin or " checkpoint" for a checkpoint (numbered from 1 in column order).
/// </summary>
public class Level : MonoBehaviour
{
	public const int DefaultColumns = 100;

	public const int DefaultRows = 12;

	public LevelData data = new LevelData(DefaultColumns, DefaultRows);

	public bool isInEditor;

	/// <summary>The checkpoints by column: each column's checkpoint value.</summary>
	public Dictionary<int, int> checkpoints = new Dictionary<int, int>();

	/// <summary>Reads a level resource; a missing resource gives an empty level.</summary>
	public void Load(string levelResource)
	{
		TextAsset file = Resources.Load<TextAsset>(levelResource);
		string[] lines = file == null ? new string[0] : file.text.Split('\n');
		string[] size = lines.Length > 0 ? lines[0].Split(' ') : new string[0];
		data = size.Length == 2
			? new LevelData(int.Parse(size[0], CultureInfo.InvariantCulture), int.Parse(size[1], CultureInfo.InvariantCulture))
			: new LevelData(DefaultColumns, DefaultRows);
		for (int i = 1; i < lines.Length; i++)
		{
			string[] parts = lines[i].Trim().Split(' ');
			if (parts.Length < 2)
			{
				continue;
			}
			TileData tile = new TileData();
			tile.position = new Position(int.Parse(parts[0], CultureInfo.InvariantCulture), int.Parse(parts[1], CultureInfo.InvariantCulture));
			if (parts.Length > 2 && parts[2] == "coin")
			{
				tile.pickupData = new PickupData(PickupType.Coin);
			}
			if (parts.Length > 2 && parts[2] == "checkpoint")
			{
				checkpoints[tile.position.index] = checkpoints.Count + 1;
			}
			CreateTile(tile);
		}
	}

	public void CreateTile(TileData tileData)
	{
		DestroyTileAtPosition(tileData.position);
		data.tiles[tileData.position.height, tileData.position.index] = tileData;
		GameObject go = new GameObject("Tile " + tileData.position.index + "," + tileData.position.height);
		go.transform.SetParent(transform, false);
		go.AddComponent<Tile>().data = tileData;
	}

	public void DestroyTileAtPosition(Position position)
	{
		Tile tile = GetTile(position);
		if (tile != null)
		{
			tile.data = null;
			Destroy(tile.gameObject);
		}
		data.tiles[position.height, position.index] = null;
	}

	public Tile GetTile(Position position)
	{
		foreach (Tile tile in GetComponentsInChildren<Tile>(true))
		{
			if (tile.data != null && tile.data.position.Equals(position))
			{
				return tile;
			}
		}
		return null;
	}

	/// <summary>Lays each tile object out on the grid of ConfigDatabase's tile size.</summary>
	public void Beautify()
	{
		ConfigDatabase.LevelConfig config = ConfigDatabase.Instance.levelConfig;
		foreach (Tile tile in GetComponentsInChildren<Tile>(true))
		{
			if (tile.data == null)
			{
				continue;
			}
			tile.transform.localPosition = new Vector3(tile.data.position.index * config.tileWidth, tile.data.position.height * config.tileHeight, 0f);
		}
	}
}
