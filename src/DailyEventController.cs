using System;

/// <summary>
/// The daily challenge's calendar: today's stage, the countdown to the next day, and clearing the
/// progress of a day gone by.
/// </summary>
public class DailyEventController
{
	public const int DailyTiles = 200;

	public const int DailyCoins = 20;

	private static DailyEventController instance;

	public static DailyEventController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new DailyEventController();
			}
			return instance;
		}
	}

	/// <summary>Calendar days from a DateTime.ToBinary value to today; 0 on the same day.</summary>
	public static int DaysSincePreviousTime(long time)
	{
		return (DateTime.Now.Date - DateTime.FromBinary(time).Date).Days;
	}

	/// <summary>Clears the daily challenge progress when the game was last launched on an earlier day.</summary>
	public void ClearOldDailyChallengeProgress()
	{
		if (DaysSincePreviousTime(SaveManager.Instance.GetLastGameLaunchTime()) > 0)
		{
			SaveManager.Instance.ClearDailyChallengeProgress();
		}
	}

	/// <summary>The same stage all day (seeded by the date), its lanes weighted by the chosen difficulty.</summary>
	public DailyChallengeData GetDailyChallengeDataForToday()
	{
		DailyChallengeDifficulty difficulty = SaveManager.Instance.GetDailyChallengeDifficulty();
		int seed = (int)(DateTime.Now.Date - new DateTime(2000, 1, 1)).TotalDays;
		switch (difficulty)
		{
			case DailyChallengeDifficulty.Easy:
				return new DailyChallengeData(seed, 0.6f, 0.3f, 0.1f, DailyTiles, DailyCoins, difficulty);
			case DailyChallengeDifficulty.Hard:
				return new DailyChallengeData(seed, 0.1f, 0.3f, 0.6f, DailyTiles, DailyCoins, difficulty);
			default:
				return new DailyChallengeData(seed, 0.3f, 0.4f, 0.3f, DailyTiles, DailyCoins, difficulty);
		}
	}

	public string GetNextDayFormattedCountown()
	{
		return (DateTime.Now.Date.AddDays(1) - DateTime.Now).ToString(@"hh\:mm\:ss");
	}
}
