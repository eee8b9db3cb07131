using System;

/// <summary>
/// The daily challenge's calendar: today's stage, the countdown to the next day, and clearing the
/// progress of a day gone by.
/// </summary>
public class DailyEventController
{
	public const int DailyTiles = 200;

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

	/// <summary>
	/// When the game was last launched on an earlier day: clears the daily challenge progress and gives
	/// the day's offers (gift pack buys, free and paid spins, the discount) back their new-save values.
	/// </summary>
	public void ClearOldDailyChallengeProgress()
	{
		if (DaysSincePreviousTime(SaveManager.Instance.GetLastGameLaunchTime()) > 0)
		{
			SaveManager.Instance.ClearDailyChallengeProgress();
			SaveData.DailyChallengeSave newDay = new SaveData.DailyChallengeSave();
			SaveManager.Instance.DailyChallengeSave_Set_buyGiftPack(newDay.buyGiftPackTimes);
			SaveManager.Instance.DailyChallengeSave_Set_dayCanDrawLottery(newDay.dayCanDrawLottery);
			SaveManager.Instance.DailyChallengeSave_Set_residueDegree(newDay.residueDegree);
			SaveManager.Instance.DailyChallengeSave_Set_todayDiscount(newDay.todayDiscount);
			SaveManager.Instance.DailyChallengeSave_Set_todayDiscountRate(newDay.todayDiscountRate);
		}
	}

	/// <summary>
	/// The same stage all day (seeded by the date), its lanes weighted by the chosen difficulty, with the
	/// coins that the difficulty select shows for it.
	/// </summary>
	public DailyChallengeData GetDailyChallengeDataForToday()
	{
		DailyChallengeDifficulty difficulty = SaveManager.Instance.GetDailyChallengeDifficulty();
		ConfigDatabase.DailyCoinsConfig coins = ConfigDatabase.Instance.dailyCoinsConfig;
		int seed = (int)(DateTime.Now.Date - new DateTime(2000, 1, 1)).TotalDays;
		switch (difficulty)
		{
			case DailyChallengeDifficulty.Easy:
				return new DailyChallengeData(seed, 0.6f, 0.3f, 0.1f, DailyTiles, coins.easyCoins, difficulty);
			case DailyChallengeDifficulty.Hard:
				return new DailyChallengeData(seed, 0.1f, 0.3f, 0.6f, DailyTiles, coins.hardCoins, difficulty);
			default:
				return new DailyChallengeData(seed, 0.3f, 0.4f, 0.3f, DailyTiles, coins.mediumCoins, difficulty);
		}
	}

	public string GetNextDayFormattedCountown()
	{
		return (DateTime.Now.Date.AddDays(1) - DateTime.Now).ToString(@"hh\:mm\:ss");
	}
}
