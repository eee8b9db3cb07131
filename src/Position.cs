using System;

/// <summary>A tile's place in a level: its column (index) and its row (height).</summary>
[Serializable]
public struct Position
{
	public int index;

	public int height;

	public Position(int index, int height)
	{
		this.index = index;
		this.height = height;
	}
}
