/// <summary>
/// One daily challenge stage: the seed it is generated from, the shares of easy, medium and hard
/// lanes (adding up to 1), its length in tiles, its number of coins and the chosen difficulty.
/// </summary>
public class DailyChallengeData
{
	public int seed;

	public float easyValue;

	public float mediumValue;

	public float hardValue;

	public int tiles;

	public int coins;

	public DailyChallengeDifficulty difficulty;

	public DailyChallengeData(int seed, float easyValue, float mediumValue, float hardValue, int tiles, int coins, DailyChallengeDifficulty difficulty)
	{
		this.seed = seed;
		this.easyValue = easyValue;
		this.mediumValue = mediumValue;
		this.hardValue = hardValue;
		this.tiles = tiles;
		this.coins = coins;
		this.difficulty = difficulty;
	}
}
