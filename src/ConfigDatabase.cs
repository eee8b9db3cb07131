using System;
using UnityEngine;

/// <summary>The game's tuning values.</summary>
public class ConfigDatabase : MonoBehaviour
{
	[Serializable]
	public class FeatureConfig
	{
		public bool noAdsNoRateNoMoreGames;

		public bool noInAppPurchases;
	}

	/// <summary>Coins a daily challenge win gives, per difficulty.</summary>
	[Serializable]
	public class DailyCoinsConfig
	{
		public int easyCoins = 10;

		public int mediumCoins = 20;

		public int hardCoins = 30;
	}

	/// <summary>A tile's size, and how many rows make one lane (easy, medium, hard, then bonus above).</summary>
	[Serializable]
	public class LevelConfig
	{
		public float tileWidth = 1f;

		public float tileHeight = 0.5f;

		public int rowsPerLane = 3;
	}

	/// <summary>Points a stage needs for each of its three stars; the hard star is all of them.</summary>
	[Serializable]
	public class PointsConfig
	{
		public int easyPoints = 10;

		public int mediumPoints = 20;

		public int hardPoints = 30;

		public int TotalPoints
		{
			get { return hardPoints; }
		}
	}

	/// <summary>Stars shown as each pack's requirement; one entry more than there are packs, for the pack to come.</summary>
	[Serializable]
	public class ProgressConfig
	{
		public int[] levelpackRequirements = { 0, 6, 14, 24 };
	}

	[Serializable]
	public class StoreCoinsConfig
	{
		public int smallCoins = 400;

		public int mediumCoins = 800;

		public int largeCoins = 1200;
	}

	/// <summary>A family of tips in the language file: key.1 to key.number.</summary>
	[Serializable]
	public class TipEntry
	{
		public string key;

		public int number;

		public TipEntry(string key, int number)
		{
			this.key = key;
			this.number = number;
		}
	}

	[Serializable]
	public class TipsConfig
	{
		public TipEntry stageFinished = new TipEntry("Tip.StageFinished", 2);

		public TipEntry dailyFinished = new TipEntry("Tip.DailyFinished", 2);

		public TipEntry diedOnDaily = new TipEntry("Tip.DiedOnDaily", 2);

		public TipEntry diedOnHard = new TipEntry("Tip.DiedOnHard", 2);

		public TipEntry diedElsewhere = new TipEntry("Tip.DiedElsewhere", 2);
	}

	/// <summary>The tutorial's sections, first to last.</summary>
	[Serializable]
	public class TutorialConfig
	{
		public int firstTutorial = 1;

		public int lastTutorial = 4;
	}

	public static ConfigDatabase Instance { get; private set; }

	public int stagesInPack = 9;

	/// <summary>Coins a checkpoint costs: the entry for the checkpoint's value, the last for any higher value.</summary>
	public int[] checkpointCosts = { 10, 20, 30, 40, 50 };

	public FeatureConfig featureConfig = new FeatureConfig();

	public DailyCoinsConfig dailyCoinsConfig = new DailyCoinsConfig();

	public LevelConfig levelConfig = new LevelConfig();

	public PointsConfig pointsConfig = new PointsConfig();

	public ProgressConfig progressConfig = new ProgressConfig();

	public StoreCoinsConfig storeCoinsConfig = new StoreCoinsConfig();

	public TipsConfig tipsConfig = new TipsConfig();

	public TutorialConfig tutorialConfig = new TutorialConfig();

	void Awake()
	{
		Instance = this;
	}

	public int GetCheckpointCostForValue(int checkpointValue)
	{
		return checkpointCosts[Mathf.Clamp(checkpointValue, 0, checkpointCosts.Length - 1)];
	}
}
