/// <summary>
/// Three game events: a checkpoint used, coins purchased, a coin doubling succeeded.
/// </summary>
public enum GooglePlayEvents { CheckpointUsed, CoinsPurchased, DoubleCoinSucceeded }
