using System;

/// <summary>One tile of a level: where it is, and the pickup on it, if any.</summary>
[Serializable]
public class TileData
{
	public Position position;

	public PickupData pickupData;

	public TileData CreateClone()
	{
		TileData clone = new TileData();
		clone.position = position;
		clone.pickupData = pickupData == null ? null : new PickupData(pickupData.pickupType);
		return clone;
	}
}
