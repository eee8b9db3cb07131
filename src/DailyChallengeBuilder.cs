using System.Collections.Generic;

/// <summary>
/// Builds the daily challenge stage from its data: three sections (easy, medium, hard) whose
/// lengths are the data's shares of its tiles, one tile a column in the section's lane, the height
/// varied by the seed, and the data's coins spread evenly over the columns.
/// </summary>
public class DailyChallengeBuilder
{
	public class GeneratedSection
	{
		public string name;

		public int fromIndex;

		public int toIndex;
	}

	private static DailyChallengeBuilder instance;

	public static DailyChallengeBuilder Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new DailyChallengeBuilder();
			}
			return instance;
		}
	}

	public List<GeneratedSection> generatedSections = new List<GeneratedSection>();

	public void Build(Level level, DailyChallengeData data)
	{
		int rowsPerLane = ConfigDatabase.Instance.levelConfig.rowsPerLane;
		System.Random random = new System.Random(data.seed);
		level.data = new LevelData(data.tiles, rowsPerLane * 3);
		level.checkpoints.Clear();
		generatedSections.Clear();
		float[] shares = { data.easyValue, data.mediumValue, data.hardValue };
		string[] names = { "Easy", "Medium", "Hard" };
		int from = 0;
		for (int lane = 0; lane < 3; lane++)
		{
			int to = lane == 2 ? data.tiles : System.Math.Min(data.tiles, from + (int)System.Math.Round(shares[lane] * data.tiles));
			if (to > from)
			{
				generatedSections.Add(new GeneratedSection { name = names[lane], fromIndex = from, toIndex = to });
			}
			for (int index = from; index < to; index++)
			{
				TileData tile = new TileData();
				tile.position = new Position(index, lane * rowsPerLane + random.Next(rowsPerLane));
				level.CreateTile(tile);
			}
			from = to;
		}
		for (int coin = 0; coin < data.coins && data.tiles > 0; coin++)
		{
			int index = (int)((coin + 0.5f) * data.tiles / data.coins);
			for (int height = 0; height < rowsPerLane * 3; height++)
			{
				TileData tile = level.data.tiles[height, index];
				if (tile != null)
				{
					tile.pickupData = new PickupData(PickupType.Coin);
				}
			}
		}
	}
}
