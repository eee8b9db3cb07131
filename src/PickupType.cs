/// <summary>
/// Kinds of pickup; coins are the only kind.
/// </summary>
public enum PickupType { Coin }
