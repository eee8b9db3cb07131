using System.Collections.Generic;

/// <summary>A level's tiles, tiles[height, index]; an empty place is null.</summary>
public class LevelData
{
	public TileData[,] tiles;

	public LevelData(int columns, int rows)
	{
		tiles = new TileData[rows, columns];
	}

	/// <summary>The tiles of the columns fromIndex to toIndex - 1 that carry a pickup of that type, by column.</summary>
	public LinkedList<TileData> ListPickups(int fromIndex, int toIndex, PickupType pickupType)
	{
		LinkedList<TileData> list = new LinkedList<TileData>();
		for (int index = fromIndex; index < toIndex && index < tiles.GetLength(1); index++)
		{
			for (int height = 0; height < tiles.GetLength(0); height++)
			{
				TileData tile = tiles[height, index];
				if (tile != null && tile.pickupData != null && tile.pickupData.pickupType == pickupType)
				{
					list.AddLast(tile);
				}
			}
		}
		return list;
	}
}
