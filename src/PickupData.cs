/*
 * A serializable record of which kind of pickup a tile carries.
 */
using System;

[Serializable]
public class PickupData
{
	public PickupType pickupType;

	public PickupData(PickupType pickupType)
	{
		this.pickupType = pickupType;
	}
}
