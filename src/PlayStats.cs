using System.Collections.Generic;

/// <summary>What the current run has collected so far.</summary>
public class PlayStats
{
	public LinkedList<Position> pointsCollected = new LinkedList<Position>();

	public LinkedList<Position> coinsCollected = new LinkedList<Position>();

	/// <summary>How far through the stage the run got, 0 to 1.</summary>
	public float progress;

	public int coinsBeforeThis;

	public bool dailyCoinsDoubled;

	public int shields;

	public int shieldsBought;

	public int NumberOfPointsCollected
	{
		get { return pointsCollected.Count; }
	}

	public int NumberOfCoinsCollected
	{
		get { return coinsCollected.Count; }
	}
}
