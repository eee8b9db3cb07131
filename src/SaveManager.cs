/*
 * Keeps all persistent player state behind one scene object: progress, purchases, settings,
 * counters and daily challenge data are read from and written to the SaveData held by a
 * SaveDatabase. Most setters change the in-memory SaveData and then call saveDatabase.Save() to
 * persist it. A few per-play counters change memory only and are written by the next Save. Init
 * must run before any other member, because every accessor goes through saveDatabase. Gameplay
 * callbacks such as GameEnded, BallKilled and CoinCollected fold each play's results into
 * per-level records, keeping the larger value rather than overwriting it. Level unlocking chains
 * from one level to the next through those records. The volume setters raise onChangeVolumeEvent
 * and ReduceCoins raises the static onReduceCoinsEvent so listeners can react to the change.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Lives on a scene object so Awake can register it as the shared instance that other code reaches
/// through SaveManager.Instance.
/// </summary>
public class SaveManager : MonoBehaviour
{
	/// <summary>
	/// Starts as an empty delegate so the volume setters can invoke it with no subscribers without
	/// a null check; listeners receive which channel changed.
	/// </summary>
	public Action<NativeAudioType> onChangeVolumeEvent = delegate {  };
	
	/// <summary>
	/// Holds the shared instance, set by Awake or found lazily by the Instance getter.
	/// </summary>
	private static SaveManager instance = null;
	public static SaveManager Instance
	{
		get
		{
			// ReferenceEquals checks only the managed reference and skips Unity's overloaded
			// equality, so the scene search runs only while no reference has been stored.
			if(object.ReferenceEquals(instance, null))
			{
				// FindObjectOfType returns null when no SaveManager exists in the scene; instance
				// then stays null and the next access searches again.
				instance = GameObject.FindObjectOfType<SaveManager>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Assigned by Init; every other member reads or writes through it, so none of them can be used
	/// before Init has run.
	/// </summary>
	private SaveDatabase saveDatabase;
	/// <summary>
	/// Stays true from the start of Syncronize until its completion callback has finished.
	/// </summary>
	private bool syncronizing = false;

	public bool Syncronizing
	{
		get{ return syncronizing; }
	}

	void Awake()
	{
		// Assigns unconditionally, so a later SaveManager's Awake replaces whatever instance was
		// stored before.
		instance = this;
	}
	
	/// <summary>
	/// Stores the database that every other member depends on; call it once before any other use.
	/// </summary>
	public void Init(SaveDatabase saveDatabase, ConfigDatabase configDatabase)
	{
		Debug.Log("SaveManager Init......");
		this.saveDatabase = saveDatabase;
		FileManager.ShowLoaclPath();
	}

	/// <summary>
	/// Clears the in-memory save data and then reloads it through the database, in that order.
	/// </summary>
	public void ReLoadArchives()
	{
		saveDatabase.ClearSaveData();
		saveDatabase.Load();
	}

	public bool ArchiveIsOk(string path)
	{
		return saveDatabase.ArchiveIsOk(path);
	}
	
	/// <summary>
	/// Marks syncing as started and hands completion to the database. The flag is cleared only
	/// after the caller's result callback has run, so Syncronizing still reads true inside that
	/// callback.
	/// </summary>
	public void Syncronize(Action<bool> result)
	{
		syncronizing = true;
		saveDatabase.Syncronize((bool success) => {
			if(success)
			{
				// On a successful sync, old daily challenge progress is cleared first. The launch
				// time is then stamped, and that call saves the result.
				DailyEventController.Instance.ClearOldDailyChallengeProgress();
				// ToBinary packs the DateTime and its Kind into a long. GetLastGameLaunchTime
				// returns that long, which is read back with DateTime.FromBinary.
				RegisterGameLaunch(System.DateTime.Now.ToBinary());
			}
			if(result != null)
			{
				result(success);
			}
			syncronizing = false;
		});
	}

	/// <summary>
	/// Scans every pack and stage in order, and each unlocked level overwrites the result, so the
	/// last unlocked one in scan order wins even if locked levels come between. Example: with pack
	/// 0 stages 0 and 1 unlocked and nothing else, the result is (0,1).
	/// </summary>
	public SaveData.LevelId GetLastUnlocked()
	{
		SaveData.LevelId lastUnlocked = new SaveData.LevelId(0, 0);

		for(int levelSet = 0; levelSet < Database.Instance.levelPacks.Length; levelSet++)
		{
			// Bounds the inner loop by the configured stagesInPack, while the totals below use
			// each pack's levelResources length instead.
			for(int levelNumber = 0; levelNumber < ConfigDatabase.Instance.stagesInPack; levelNumber++)
			{
				if(IsLevelUnlcokked(levelSet, levelNumber))
				{
					lastUnlocked.levelPack = levelSet;
					lastUnlocked.levelNumber = levelNumber;
				}
			}
		}

		return lastUnlocked;
	}
	
	/// <summary>
	/// Returns the stored record for the level; mutating members below change fields on the record
	/// returned by the same lookup.
	/// </summary>
	public SaveData.LevelProgressSave GetLevelProgress(int levelPack, int levelNumber)
	{
		return saveDatabase.SaveData.GetProgressForLevel(levelPack, levelNumber);
	}

	public SaveData.LevelProgressSave GetDailyChallengeProgress()
	{
		return saveDatabase.SaveData.DailyChallenge.progress;
	}

	/// <summary>
	/// Once set, IsLevelUnlcokked returns true for every level before any other check.
	/// </summary>
	public void UnlockAll()
	{
		saveDatabase.SaveData.player.unlockedAll = true;
		saveDatabase.Save();		
	}

	public bool IsUnlockedAll()
	{
		return saveDatabase.SaveData.player.unlockedAll;
	}

	public DailyChallengeDifficulty GetDailyChallengeDifficulty()
	{
		return saveDatabase.SaveData.DailyChallenge.difficulty;
	}

	public int GetDailyChallengeRecordForDifficutly(DailyChallengeDifficulty difficulty)
	{
		return saveDatabase.SaveData.GetDailyChallangeRecordForDifficulty(difficulty).totalScore;
	}

	public void SetDailyChallengeDifficulty(DailyChallengeDifficulty difficulty)
	{
		saveDatabase.SaveData.DailyChallenge.difficulty = difficulty;
		saveDatabase.Save ();
	}

	public int GetDailyChallengePercentage()
	{
		return saveDatabase.SaveData.DailyChallenge.percent;
	}

	public float GetBestPercentage(int levelPack, int levelNumber)
	{
		return saveDatabase.SaveData.GetProgressForLevel(levelPack, levelNumber).bestPercent;
	}

	public int GetDailyChallengeWinStreak()
	{
		return saveDatabase.SaveData.DailyChallenge.winStreak;
	}
	
	/// <summary>
	/// A level gives at most one star, earned when its percent reaches 1. Example: percent 0.99
	/// gives 0 and 1.0 gives 1.
	/// </summary>
	public int GetCollectedStarsForLevel(int levelPack, int levelNumber)
	{
		var levelProgress = GetLevelProgress(levelPack, levelNumber);
		return levelProgress.percent >= 1f ? 1 : 0;
	}

	public int GetLastCollectedCoins()
	{
		return saveDatabase.SaveData.Player.lastRecievedRewardCoin;
	}
	
	public void SetLastCoins(int coin)
	{
		saveDatabase.SaveData.Player.lastRecievedRewardCoin = coin;
		saveDatabase.Save();
	}
	
	public int GetPlayCount()
	{
		return saveDatabase.SaveData.Player.playCount;
	}

	/// <summary>
	/// Derives a play count by summing tries over every level of every pack, independent of the
	/// playCount counter. Example: two levels with 3 and 4 tries give 7.
	/// </summary>
	public int GetPlayCountCalculated()
	{
		int plays = 0;

		for(var levelPackNumber = 0; levelPackNumber < Database.Instance.levelPacks.Length; levelPackNumber++)
		{
			for(var levelNumber = 0; levelNumber < Database.Instance.levelPacks[levelPackNumber].levelResources.Length; levelNumber++)
			{
				plays += GetLevelProgress(levelPackNumber, levelNumber).tries;
			}
		}

		return plays;
	}

	/// <summary>
	/// Equals the number of levels whose percent has reached 1, since each level contributes 0 or
	/// 1.
	/// </summary>
	public int GetTotalCollectedStars()
	{
		int stars = 0;

		for(var levelPackNumber = 0; levelPackNumber < Database.Instance.levelPacks.Length; levelPackNumber++)
		{
			for(var levelNumber = 0; levelNumber < Database.Instance.levelPacks[levelPackNumber].levelResources.Length; levelNumber++)
			{
				stars += GetCollectedStarsForLevel(levelPackNumber, levelNumber);
			}
		}

		return stars;
	}

	public int GetTotalCollectedCoins()
	{
		return saveDatabase.SaveData.Player.coins;
	}

	public SaveData.LevelId GetLastPlayedStage()
	{
		return saveDatabase.SaveData.Player.lastPlayedStage;
	}

	public void SetLastPlayedStage(SaveData.LevelId levelId)
	{
		saveDatabase.SaveData.Player.lastPlayedStage = levelId;
		saveDatabase.Save();
	}

	public void SetLastPlayedStage(int levelPack, int levelNumber)
	{
		saveDatabase.SaveData.Player.lastPlayedStage = new SaveData.LevelId(levelPack, levelNumber);
		saveDatabase.Save();
	}

	/// <summary>
	/// The amount is added exactly as given and saved immediately.
	/// </summary>
	public void AddCoinsOutsideOfStage(int amount)
	{
		saveDatabase.SaveData.Player.coins+= amount;
		saveDatabase.Save();
	}

    /// <summary>
    /// Callers must check the balance first, because the amount is subtracted as given. Save runs
    /// before the event, so listeners that read coins see the new persisted total.
    /// </summary>
    public void ReduceCoins(int amount)
    {
        saveDatabase.SaveData.Player.coins -= amount;
        saveDatabase.Save();
        onReduceCoinsEvent();
    }

    /// <summary>
    /// Writes the current coin total to the Unity console.
    /// </summary>
    public void ShowConisNums()
    {
        Debug.Log("玩家的硬币数量为： " + saveDatabase.SaveData.Player.coins);
    }

    /// <summary>
    /// The checks run in priority order: unlock-all, then the very first level (0,0), which is
    /// always open. A later level in a pack opens once the previous level earned its star. A pack's
    /// first level defers to IsLevelPackUnlocked. Example: (2,3) is open when (2,2) has percent ≥
    /// 1, and (1,0) is open when pack 1 is unlocked.
    /// </summary>
    public bool IsLevelUnlcokked(int levelPack, int levelNumber)
    {
		if (IsUnlockedAll()) {
			return true;
		}

		if(levelPack == 0 && levelNumber == 0)
            return true;
		
        if(levelNumber > 0)
            return GetCollectedStarsForLevel(levelPack, levelNumber - 1) > 0;

        return IsLevelPackUnlocked(levelPack);
    }

    /// <summary>
    /// Reports only an explicit purchase, unlike IsLevelPackUnlocked, which also counts progress.
    /// </summary>
    public bool IsLevelPackPurchased(int levelPack)
    {
		return saveDatabase.SaveData.PurchasedPacks.Contains(levelPack);
	}
    
    /// <summary>
    /// A purchased pack is always unlocked, even outside the requirements range. Otherwise the pack
    /// index must lie within levelpackRequirements, or the result is false. Pack 0 is free. Any
    /// other pack needs the previous pack's last stage to have bestPercent exactly 1f. Example:
    /// with three requirements, an unpurchased pack 3 returns false.
    /// </summary>
    public bool IsLevelPackUnlocked(int levelPack)
    {
		if(saveDatabase.SaveData.PurchasedPacks.Contains(levelPack))
		{
			return true;
		}
		
        if(0 <= levelPack && levelPack < ConfigDatabase.Instance.progressConfig.levelpackRequirements.Length)
        {
			if(levelPack == 0)
				return true;

			var prevProgress = GetLevelProgress(levelPack - 1, ConfigDatabase.Instance.stagesInPack - 1);
			return prevProgress.bestPercent == 1f;
        }

        return false;
    }
	
	/// <summary>
	/// Adds the pack only once, but saves whether or not it was already present.
	/// </summary>
	public void PurchaseLevelPack(int levelPack)
	{
		if(!saveDatabase.SaveData.PurchasedPacks.Contains(levelPack))
		{
			saveDatabase.SaveData.PurchasedPacks.Add(levelPack);
		}
		saveDatabase.Save();
	}
    
    public void IncrementPlayCount()
    {
        saveDatabase.SaveData.Player.playCount++;
		saveDatabase.Save();
    }

	/// <summary>
	/// Negative indices return early. The tries count is not saved here; it persists with the next
	/// Save, such as the one in GameEnded.
	/// </summary>
	public void IncrementNumberOfTries(int levelPackNumber, int levelNumber)
	{
		if(levelPackNumber < 0 || levelNumber < 0)
            return;

		var progress = saveDatabase.SaveData.GetProgressForLevel(levelPackNumber, levelNumber);
		progress.tries++;
	}

	/// <summary>
	/// Raises both the current attempt's tries and the running total; neither is saved here.
	/// </summary>
	public void IncrementDailyTries()
	{
		saveDatabase.SaveData.DailyChallenge.progress.tries++;
		saveDatabase.SaveData.DailyChallenge.totalTries++;
	}

	public SaveData.TutorialProgressSave GetTutorialProgress(int tutorialSection)
	{
		return saveDatabase.SaveData.GetTutorialProgress(tutorialSection);
	}

	/// <summary>
	/// Changes memory only; the next Save call persists it.
	/// </summary>
	public void IncrementTutorialTries(int tutorialSeciton)
	{
		saveDatabase.SaveData.GetTutorialProgress(tutorialSeciton).tries++;
	}

	/// <summary>
	/// Negative indices return early without saving. percent and bestPercent are each raised only
	/// when the new progress is higher, and finished latches once true.
	/// </summary>
	public void GameEnded(int levelPackNumber, int levelNumber, PlayStats playStats, bool success)
	{
		if(levelPackNumber < 0 || levelNumber < 0)
            return;
		
		var progress = saveDatabase.SaveData.GetProgressForLevel(levelPackNumber, levelNumber);

		if(playStats.progress > progress.percent)
		{
			progress.percent = playStats.progress;
		}
		
		if(playStats.progress > progress.bestPercent)
		{
			progress.bestPercent = playStats.progress;
		}
		
		if(!progress.finished)
		{
			progress.finished = success;
		}

		// Lists coin pickups from the level currently loaded in GameController, not from the pack
		// and level arguments, so this must run while that level is still loaded.
		LinkedList<TileData> allCoins = GameController.Instance.levelController.level.data.ListPickups(0, GameController.Instance.levelController.level.data.tiles.GetLength(1), PickupType.Coin);
		// Starts from the total number of coins in the level and subtracts each one whose position
		// is recorded in pickedUpCoins.
		int countAllCoins = allCoins.Count;
		foreach (TileData item in allCoins)
		{
			if (progress.pickedUpCoins.Contains(new SaveData.PositionForSave(item.position)))
			{
				countAllCoins--;
			}
		}
		// allCoinsCollected becomes true when no uncollected coins remain, including a level with
		// no coins. Example: 5 coins with 5 recorded gives true, and 4 recorded gives false.
		if (countAllCoins <= 0)
		{
			progress.allCoinsCollected = true;
		}
		else
		{
			progress.allCoinsCollected = false;
		}

		// The points record updates only on a successful run that beats the stored value.
		if(success && progress.pointsCollected < playStats.NumberOfPointsCollected)
		{
			progress.pointsCollected = playStats.NumberOfPointsCollected;
		}
		
		saveDatabase.Save();
    }

	/// <summary>
	/// A win raises the streak only if DaysSincePreviousTime reports at least one day since the
	/// last recorded win, so several wins on one day count once. The save runs on every call.
	/// </summary>
	public void DailyChallengeEnded(PlayStats playStats, bool success)
	{
		if(success && DailyEventController.DaysSincePreviousTime(saveDatabase.SaveData.DailyChallenge.lastWinTime) > 0)
		{
			saveDatabase.SaveData.DailyChallenge.lastWinTime = System.DateTime.Now.ToBinary();
			saveDatabase.SaveData.DailyChallenge.winStreak++;
			
		}
		
		saveDatabase.Save();
	}

	/// <summary>
	/// finished latches: once a section is finished, a later failed run does not clear it.
	/// </summary>
	public void TutorialEnded(int sectionNumber, PlayStats playStats, bool success)
	{
		var progress = saveDatabase.SaveData.GetTutorialProgress(sectionNumber);

		if(!progress.finished)
		{
			progress.finished = success;
		}

		saveDatabase.Save();
	}

	/// <summary>
	/// Negative indices are ignored. The position is recorded and the coin total rises by one, but
	/// neither is saved here; GameEnded later uses these positions to compute allCoinsCollected.
	/// </summary>
	public void CoinCollected(int levelPackNumber, int levelNumber, Position position)
	{
		if(levelPackNumber < 0 || levelNumber < 0)
            return;
		
		var progress = saveDatabase.SaveData.GetProgressForLevel(levelPackNumber, levelNumber);
		var pickUpPosition = new SaveData.PositionForSave(position);
		progress.pickedUpCoins.Add(pickUpPosition);
		saveDatabase.SaveData.Player.coins++;
	}
	
	/// <summary>
	/// Looks the position up in the level's pickedUpCoins.
	/// </summary>
	public bool IsCoinCollected(int levelPackNumber, int levelNumber, Position position)
	{
		var progress = saveDatabase.SaveData.GetProgressForLevel(levelPackNumber, levelNumber);
		var pickUpPosition = new SaveData.PositionForSave(position);
		return progress.pickedUpCoins.Contains(pickUpPosition);
	}

	/// <summary>
	/// Same as CoinCollected, but records the position in the daily challenge progress; it does not
	/// save either.
	/// </summary>
	public void DailyCoinCollected(Position position)
	{
		var progress = saveDatabase.SaveData.DailyChallenge.progress;
		var pickUpPosition = new SaveData.PositionForSave(position);
		progress.pickedUpCoins.Add(pickUpPosition);
		saveDatabase.SaveData.Player.coins++;
	}
	
	public bool IsDailyCoinCollected(Position position)
	{
		var progress = saveDatabase.SaveData.DailyChallenge.progress;
		var pickUpPosition = new SaveData.PositionForSave(position);
		return progress.pickedUpCoins.Contains(pickUpPosition);
	}

	/// <summary>
	/// Saves at once so the launch time survives even without a later save.
	/// </summary>
	public void RegisterGameLaunch(long time)
	{
		saveDatabase.SaveData.DailyChallenge.lastLaunchTime = time;
		saveDatabase.Save();				
	}
	
	public long GetLastGameLaunchTime()
	{
		return saveDatabase.SaveData.DailyChallenge.lastLaunchTime;
	}

	/// <summary>
	/// Resets the daily attempt: a fresh progress record, percent 0, difficulty Unselected, and the
	/// ad and difficulty-selection flags cleared. Score records per difficulty are left untouched.
	/// </summary>
	public void ClearDailyChallengeProgress()
	{
		saveDatabase.SaveData.DailyChallenge.progress = new SaveData.LevelProgressSave();
		saveDatabase.SaveData.DailyChallenge.percent = 0;
		saveDatabase.SaveData.DailyChallenge.difficulty = DailyChallengeDifficulty.Unselected;
        saveDatabase.SaveData.DailyChallenge.dailyAdvLooked = false;

        saveDatabase.SaveData.DailyChallenge.dailyLowSelected = false;
        saveDatabase.SaveData.DailyChallenge.dailyMediumSelected = false;
        saveDatabase.SaveData.DailyChallenge.dailyHighSelected = false;

        var daysSinceLastWin = DailyEventController.DaysSincePreviousTime(saveDatabase.SaveData.DailyChallenge.lastWinTime);

        // The streak survives when the last win was at most one day ago. Example: one day since
        // the last win keeps the streak, and two days resets it to 0.
        if(daysSinceLastWin > 1)
        {
			saveDatabase.SaveData.DailyChallenge.winStreak = 0;
		}

        saveDatabase.Save();		
	}

	/// <summary>
	/// Scores only when the ball died further along than the previous daily death. Deaths at or
	/// behind that point change nothing and do not save.
	/// </summary>
	public void BallKilledOnDaily(DailyChallengeDifficulty difficulty, Position position, int percent)
	{
		if(saveDatabase.SaveData.DailyChallenge.progress.lastDeathPosition.index < position.index)
		{
			// The score grows by the absolute change in percent. Example: 30 then 45 adds 15, and
			// 45 then 40 at a further index adds 5.
			var difference = Mathf.Abs(percent - saveDatabase.SaveData.DailyChallenge.percent);
			saveDatabase.SaveData.GetDailyChallangeRecordForDifficulty(difficulty).totalScore += difference;
			saveDatabase.SaveData.DailyChallenge.percent = percent;
			saveDatabase.SaveData.DailyChallenge.progress.lastDeathPosition = new SaveData.PositionForSave(position);

            //recordsPerLane
            int laneHeight = (int)LaneCalculator.GetDifficultyForHeight(position.height, ConfigDatabase.Instance.levelConfig);
            var recordDic = this.GetDailyChallengeProgress().recordsPerLane;
            // Only lanes already present in recordsPerLane are updated, each with the furthest
            // position; missing lanes are never added.
            if (recordDic != null && recordDic.ContainsKey(laneHeight))
            {
                if (recordDic[laneHeight].index < position.index)
                {
                    recordDic[laneHeight] = position;
                }
            }

            Logger.Log("Daily Challenge score increment: " + difference + " total: " + saveDatabase.SaveData.GetDailyChallangeRecordForDifficulty(difficulty).totalScore);

			saveDatabase.Save();
		}
	}
	
	/// <summary>
	/// Unlike the daily version, the last death position is overwritten on every death, whether
	/// further or not, and the result is always saved.
	/// </summary>
	public void BallKilled(int levelPackNumber, int levelNumber, Position position)
	{
		var progress = saveDatabase.SaveData.GetProgressForLevel(levelPackNumber, levelNumber);
		var deathPosition = new SaveData.PositionForSave(position);
		progress.lastDeathPosition = deathPosition;

        //recordsPerLane
        int laneHeight = (int)LaneCalculator.GetDifficultyForHeight(position.height, ConfigDatabase.Instance.levelConfig);
        // The lane record is updated with the same rule as the daily version: existing keys only,
        // and only with a further index.
        var recordDic = this.GetLevelProgress(levelPackNumber, levelNumber).recordsPerLane;
        if (recordDic != null&&recordDic.ContainsKey(laneHeight))
        {
            if (recordDic[laneHeight].index<position.index)
            {
                recordDic[laneHeight] = position;
            }
        }

        saveDatabase.Save();
	}
	
	/// <summary>
	/// Resetting is delegated entirely to the database's empty-save creation.
	/// </summary>
	public void ResetAllProgress()
	{
		saveDatabase.CreateEmptySaveOnDisk();
	}

	public void ChangeLanguage(string languageCode)
	{
		saveDatabase.SaveData.Settings.language = languageCode;
		saveDatabase.Save();
	}

	/// <summary>
	/// Only an empty string falls back to the default; a null language is not equal to string.Empty
	/// and is returned as it is.
	/// </summary>
	public string GetLanguageCode(string defaultLanguage = "en")
	{
		if(saveDatabase.SaveData.Settings.language == string.Empty)
		{
			return defaultLanguage;
		}
		return saveDatabase.SaveData.Settings.language;
	}

	public bool IsTutorialCompleted()
	{
		return saveDatabase.SaveData.Player.tutorialCompleted;
	}

	public void RegisterTutorialCompleted()
	{
		saveDatabase.SaveData.Player.tutorialCompleted = true;
		saveDatabase.Save();
	}

	/// <summary>
	/// Returns the first unfinished section in the range, or lastSection + 1 when all are finished.
	/// Example: with range 0 to 3 and sections 0 and 1 finished, it returns 2; with all finished,
	/// it returns 4. It returns firstSection when firstSection &gt; lastSection.
	/// </summary>
	public int GetCurrentTutorialSection(int firstSection, int lastSection)
	{
		int section = firstSection;

		for(; section <= lastSection; section++)
		{
			if(!saveDatabase.SaveData.GetTutorialProgress(section).finished)
			{
				break;
			}
		}
		
		return section;
	}

	public CharacterId GetUsedCharacter()
	{
		return saveDatabase.SaveData.Player.selectedCharacter;
	}

	public void SetUsedCharacter(CharacterId character)
	{
		saveDatabase.SaveData.Player.selectedCharacter = character;
		saveDatabase.Save();
	}

	public bool HasOwnedCharacter(CharacterId character)
	{
        // Ball_1 counts as owned without any stored entry.
        if (character == CharacterId.Ball_1)
        {
            return true;
        }

        foreach(var setSave in saveDatabase.SaveData.OwnedCharacters)
        {
            if(setSave.character == character)
            {
                return true;
            }
        }

        return false;
	}

	public void AddOwnedCharacter(CharacterId character)
	{
		// The ownership check keeps duplicates out and means Ball_1 is never stored by this path.
		// Achievements are checked before the save.
		if(!HasOwnedCharacter(character))
		{
			saveDatabase.SaveData.OwnedCharacters.Add(new SaveData.CharacterSave(character));
            AchievementController.CheckForCharacterAcquisitionAchievements(true);            
			saveDatabase.Save();
		}
	}

	/// <summary>
	/// Returns only stored entries, so Ball_1, which HasOwnedCharacter always reports as owned,
	/// appears only if OwnedCharacters holds it.
	/// </summary>
	public List<CharacterId> GetAllOwnedCharacters()
	{
		var allOwned = new List<CharacterId>();

		foreach(var save in saveDatabase.SaveData.OwnedCharacters)
		{
			allOwned.Add(save.character);
		}	

		return allOwned;
	}

	public List<MusicType> GetOwnedMusicList()
	{
		var allOwned = new List<MusicType>();

		foreach(var save in saveDatabase.SaveData.OwnedMusicList)
		{
			allOwned.Add(save.type);
		}	

		return allOwned;
	}

	/// <summary>
	/// Appends on every call, with no ownership check like AddOwnedCharacter's.
	/// </summary>
	public void AddOwnedMusic(MusicType type)
	{
		saveDatabase.SaveData.OwnedMusicList.Add(new SaveData.MusicSave(type));
		saveDatabase.Save();
	}
	
	/// <summary>
	/// Scans the list linearly and returns on the first matching type.
	/// </summary>
	public bool HasMusic(MusicType type)
	{
		foreach(var set in saveDatabase.SaveData.OwnedMusicList)
		{
			if(set.type == type)
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Does exactly what AddOwnedMusic does: appends and saves.
	/// </summary>
	public void SetOwnedMusic(MusicType type)
	{
		saveDatabase.SaveData.OwnedMusicList.Add(new SaveData.MusicSave(type));
		saveDatabase.Save();
	}
	
	public bool IsRateItSuppressed()
	{
		return saveDatabase.SaveData.Player.rateItSuppressed;
	}
	
	/// <summary>
	/// This flag and the flags below follow one pattern: the setter writes the player field and
	/// saves at once, and the getter reads it back.
	/// </summary>
	public void SetRateItSuppressed(bool suppressed)
	{
		saveDatabase.SaveData.Player.rateItSuppressed = suppressed;
		saveDatabase.Save();
	}
	
	public bool IsRemoveAdsPurchased()
	{
		return saveDatabase.SaveData.Player.removeAdsPurchased;
	}
	
	public void SetRemoveAdsPurchased(bool purchased)
	{
		saveDatabase.SaveData.Player.removeAdsPurchased = purchased;
		saveDatabase.Save();
	}
	
	public bool IsBonusRemoveAdsGiven()
	{
		return saveDatabase.SaveData.Player.removeAdsGiven;
	}
	
	public void SetBonusRemoveAdsGiven(bool purchased)
	{
		saveDatabase.SaveData.Player.removeAdsGiven = purchased;
		saveDatabase.Save();
	}

	/// <summary>
	/// Reads the freeCheckpointsPurchased field, which SetFreeCheckpoints writes.
	/// </summary>
	public bool IsFreeCheckpointsGranted()
	{
		return saveDatabase.SaveData.Player.freeCheckpointsPurchased;
	}
	
	public void SetFreeCheckpoints(bool granted)
	{
		saveDatabase.SaveData.Player.freeCheckpointsPurchased = granted;
		saveDatabase.Save();
	}

	public bool IsUnlockAllCharacter()
	{
		return saveDatabase.SaveData.Player.unlockedAllCharacter;
	}
	
	public void SetUnlockAllCharacter(bool granted)
	{
		saveDatabase.SaveData.Player.unlockedAllCharacter = granted;
		saveDatabase.Save();
	}
	
	public bool IsUnlockCharacter12()
	{
		return saveDatabase.SaveData.Player.unlockedCharacter12;
	}
	
	public void SetUnlockCharacter12(bool granted)
	{
		saveDatabase.SaveData.Player.unlockedCharacter12 = granted;
		saveDatabase.Save();
	}

	public bool IsPermanentShield()
	{
		return saveDatabase.SaveData.Player.permanentShield;
	}
	
	public void SetPermanentShield(bool granted)
	{
		saveDatabase.SaveData.Player.permanentShield = granted;
		saveDatabase.Save();
	}

	public bool IsReceiptChecked()
	{
		return saveDatabase.SaveData.Player.receiptChecked;
	}
	
	public void SetReceiptChecked(bool check)
	{
		saveDatabase.SaveData.Player.receiptChecked = check;
		saveDatabase.Save();
	}

    /// <summary>
    /// Adds a batch of jumps and saves once per call; the other counters below follow the same
    /// pattern.
    /// </summary>
    public void IncrementJumpCount(int amount)
    {
        saveDatabase.SaveData.Player.jumpCount += amount;
        saveDatabase.Save();
    }

    public int GetJumpCount()
    {
        return saveDatabase.SaveData.Player.jumpCount;
    }

    /// <summary>
    /// Counts one spike death per call and saves.
    /// </summary>
    public void IncrementDieBySpikesCount()
    {
        saveDatabase.SaveData.Player.dieBySpikesCount++;
        saveDatabase.Save();
    }

    public int GetDieBySpikesCount()
    {
        return saveDatabase.SaveData.Player.dieBySpikesCount;
    }

    public void IncrementJumpOverSpikesCount(int amount)
    {
        saveDatabase.SaveData.Player.jumpOverSpikesCount += amount;
        saveDatabase.Save();
    }

    public int GetJumpOverSpikesCount()
    {
        return saveDatabase.SaveData.Player.jumpOverSpikesCount;
    }

    public void IncrementJumpUpCount(int amount)
    {
        saveDatabase.SaveData.Player.jumpUpCount += amount;
        saveDatabase.Save();
    }

    public int GetJumpUpCount()
    {
        return saveDatabase.SaveData.Player.jumpUpCount;
    }

    /// <summary>
    /// Persists changes made by members that don't save themselves, such as IncrementNumberOfTries,
    /// IncrementDailyTries, IncrementTutorialTries and the coin-collected calls.
    /// </summary>
    public void Save()
    {
        saveDatabase.Save();
    }



    /// <summary>
    /// The setter replaces the stored list and saves. The getter lazily stores an empty list when
    /// none exists, which persists only on a later Save. It returns the stored list, so callers
    /// edit the save data directly.
    /// </summary>
    public List<VoiceType> ExistsVoiceMakers
    {
        set
        {
            saveDatabase.SaveData.VoiceMakerSettingsSave.existsVoiceType = value;
            saveDatabase.Save();
        }
        get
        {
            if (saveDatabase.SaveData.VoiceMakerSettingsSave.existsVoiceType == null)
            {
                saveDatabase.SaveData.VoiceMakerSettingsSave.existsVoiceType = new List<VoiceType>();
            }
            return saveDatabase.SaveData.VoiceMakerSettingsSave.existsVoiceType;
        }
    }



	public float MasterVolume
	{
		set
		{
			saveDatabase.SaveData.Settings.masterVolume = value;
			// The event fires before the save, and listeners reading MasterVolume already get the
			// new value.
			onChangeVolumeEvent(NativeAudioType.Master);
			saveDatabase.Save();
		}
		
		get
		{
			return saveDatabase.SaveData.Settings.masterVolume;
		}
	}
	
	public float MusicVolume
	{
		set
		{
			saveDatabase.SaveData.Settings.musicVolume = value;
			// Same order as MasterVolume: store, notify the Music channel, then save.
			onChangeVolumeEvent(NativeAudioType.Music);
			saveDatabase.Save();
		}
		
		get
		{
			return saveDatabase.SaveData.Settings.musicVolume;
		}
	}

	public float SoundVolume
	{
		set
		{
			saveDatabase.SaveData.Settings.soundVolume = value;
			// Same order for the Sound channel.
			onChangeVolumeEvent(NativeAudioType.Sound);
			saveDatabase.Save();
		}
		
		get
		{
			return saveDatabase.SaveData.Settings.soundVolume;
		}
	}

	public bool TapIndicator
	{
		set
		{
			// Stored and saved without raising any event.
			saveDatabase.SaveData.Settings.tapIndicator = value;
			saveDatabase.Save();
		}
		
		get
		{
			return saveDatabase.SaveData.Settings.tapIndicator;
		}
	}
	
	public CloudSaveAutoSync AutoSync
	{
		set
		{
			// Stored and saved without raising any event.
			saveDatabase.SaveData.Settings.autoSync = value;
			saveDatabase.Save();
		}
		
		get
		{
			return saveDatabase.SaveData.Settings.autoSync;
		}
	}
	
	public QualitySettingsData GetQualitySettings()
	{
		return saveDatabase.SaveData.qualitySettings;
	}
	
	public void SetQualitySettings(QualitySettingsData settings)
	{
		// Replaces the whole quality settings object and saves.
		saveDatabase.SaveData.qualitySettings = settings;
		saveDatabase.Save();
	}

	/// <summary>
	/// Derives the track from the current ball and game mode, without reading selectedMusic. A
	/// zodiac ball takes priority even during a daily challenge; otherwise the daily challenge
	/// track is used, and then the default track.
	/// </summary>
	public MusicType GetSelectedMusic()
	{
		var ball = GetUsedCharacter();

		var ballPrefab = Database.Instance.GetBallPrefab(ball);

		if(ballPrefab.zodiac)
		{
			return MusicType.Ingame051;
		}
		else if (GameController.Instance.IsDailyChallenge)
		{
			return MusicType.Ingame061;
		}
		else
		{
			return MusicType.Ingame031;
		}	
	}
	
	public void SetSelectedMusic(MusicType music)
	{
		// Writes the stored selection and saves.
		saveDatabase.SaveData.selectedMusic.music = music;
		saveDatabase.Save();
	}

	/// <summary>
	/// Static and initialised to an empty delegate, so ReduceCoins can invoke it with no
	/// subscribers; its subscriptions do not depend on any instance.
	/// </summary>
	public static Action onReduceCoinsEvent =delegate { };

    /// <summary>
    /// Logs the stored shield count for the next normal level.
    /// </summary>
    public void ShowPlayerNextLevelShieldCount()
    {
        int nextLevelShieldCount = saveDatabase.SaveData.player.shieldCount;
        Debug.Log("玩家下一关初始的盾牌数量: " + nextLevelShieldCount);
    }
    /// <summary>
    /// Shields for normal levels and for the daily challenge are kept in two separate counters;
    /// this writes the normal one and saves.
    /// </summary>
    public void SetPlayerNextLevelShieldCount(int count) {
        saveDatabase.SaveData.player.shieldCount = count;
        this.Save();
    }
    public int GetPlayerNextLevelShieldCount() {
        return saveDatabase.SaveData.player.shieldCount;
    }
    /// <summary>
    /// Resets the normal-level shield count to 0 and saves; the daily counter is untouched.
    /// </summary>
    public void ClearPlayerNextLevelShieldCount() {
        saveDatabase.SaveData.player.shieldCount =0;
        this.Save();
    }

    /// <summary>
    /// Logs the daily challenge shield counter.
    /// </summary>
    public void ShowPlayerNextLevelDailyShieldCount()
    {
        int nextLevelShieldCount = saveDatabase.SaveData.player.shieldDailyCount;
        Debug.Log("玩家下一关 [ 每日挑战 ] 初始的盾牌数量: " + nextLevelShieldCount);
    }
    /// <summary>
    /// Writes the daily challenge shield counter and saves.
    /// </summary>
    public void SetPlayerNextLevelDailyShieldCount(int count)
    {
        saveDatabase.SaveData.player.shieldDailyCount = count;
        this.Save();
    }
    public int GetPlayerNextLevelDailyShieldCount()
    {
        return saveDatabase.SaveData.player.shieldDailyCount;
    }
    /// <summary>
    /// Resets the daily shield count to 0 and saves.
    /// </summary>
    public void ClearPlayerNextLevelDailyShieldCount()
    {
        saveDatabase.SaveData.player.shieldDailyCount = 0;
        this.Save();
    }





    //  判断，该关卡是否 可领取过 通关特权礼包
    public bool CanGetWinLevelGift(int levelNumber)
    {
        // Defaults to claimable; it becomes false only when the level's key exists with the value
        // true. Example: a missing key or false gives true.
        bool result = true;
        Dictionary<int, bool> dict;
        dict = this.saveDatabase.SaveData.WinLevelGiftDict;
        if (dict.ContainsKey(levelNumber))
        {
            if (dict[levelNumber])
            {
                result = false;
            }
        }
        return result;
    }
    /// <summary>
    /// Marks the level as claimed, adding the key if it is missing, and then saves.
    /// </summary>
    public void SetTheLevelGift(int levelNumber)
    {
        Dictionary<int, bool> dict;
        dict = this.saveDatabase.SaveData.winLevelGiftDict;
        if (dict.ContainsKey(levelNumber))
        {
            dict[levelNumber] = true;
        }
        else {
            dict.Add(levelNumber, true);
        }
        this.Save();
    }
    /// <summary>
    /// Returns the live dictionary, so edits made by callers change the save data without saving.
    /// </summary>
    public Dictionary<int, bool> GetLevelGiftDict()
    {
        return this.saveDatabase.SaveData.WinLevelGiftDict;
    }








    //==========================DailyChallenge=======================









    public bool GetDailyChallengeDifficultyAdvLooked()
    {
        return saveDatabase.SaveData.DailyChallenge.dailyAdvLooked;
    }
    public void SetDailyChallengeDifficultyAdvLooked(bool islooked)
    {
        // The new value is logged and then saved.
        saveDatabase.SaveData.DailyChallenge.dailyAdvLooked = islooked;
        Debug.Log("设置dailyAdvLooked 状态： " + saveDatabase.SaveData.DailyChallenge.dailyAdvLooked);
        saveDatabase.Save();
    }


    /// <summary>
    /// Each difficulty maps to one flag. Unselected changes nothing, but the data is still saved.
    /// ClearDailyChallengeProgress resets all three flags.
    /// </summary>
    public void SetDailyDifficultyStatus(DailyChallengeDifficulty dailyDiff, bool isSelected)
    {
        SaveData.DailyChallengeSave challengeSave = saveDatabase.SaveData.DailyChallenge;
        switch (dailyDiff)
        {
            case DailyChallengeDifficulty.Unselected:
                break;
            case DailyChallengeDifficulty.Easy:
                challengeSave.dailyLowSelected = isSelected;
                break;
            case DailyChallengeDifficulty.Medium:
                challengeSave.dailyMediumSelected = isSelected;
                break;
            case DailyChallengeDifficulty.Hard:
                challengeSave.dailyHighSelected = isSelected;
                break;
        }
        saveDatabase.Save();
    }
    /// <summary>
    /// Reports the flag for the given difficulty; Unselected, or any value not listed, returns
    /// false.
    /// </summary>
    public bool GetDailyDifficultyStatus(DailyChallengeDifficulty dailyDiff)
    {
        bool result = false;
        SaveData.DailyChallengeSave challengeSave = saveDatabase.SaveData.DailyChallenge;
        switch (dailyDiff)
        {
            case DailyChallengeDifficulty.Unselected:
                break;
            case DailyChallengeDifficulty.Easy:
                result = challengeSave.dailyLowSelected;
                break;
            case DailyChallengeDifficulty.Medium:
                result = challengeSave.dailyMediumSelected;
                break;
            case DailyChallengeDifficulty.Hard:
                result = challengeSave.dailyHighSelected;
                break;
        }
        return result;
    }








    /// <summary>
    /// Private helper that returns the whole expand record.
    /// </summary>
    SaveData.ExpandSave GetExpandSave() {
        return saveDatabase.SaveData.Expand;

    }
    /// <summary>
    /// Replaces the entire expand record and saves, unlike the per-field setters below.
    /// </summary>
    void SetExpandSave(SaveData.ExpandSave expandSave)
    {
        saveDatabase.SaveData.expand = expandSave;
        saveDatabase.Save();
    }
    SaveData.DailyChallengeSave GetChallengeSave()
    {
        return saveDatabase.SaveData.DailyChallenge;
    }
    /// <summary>
    /// Replaces the entire daily challenge record and saves.
    /// </summary>
    void SetChallengeSave(SaveData.DailyChallengeSave challengeSave)
    {
        saveDatabase.SaveData.dailyChallenge = challengeSave;
        saveDatabase.Save();
    }









    //-------FirstDay

    public void ExpandSave_Set_FirstDay(int value)
    {
        // Every ExpandSave setter writes a single field of the expand record and saves
        // immediately.
        saveDatabase.SaveData.Expand.FirstDay = value;
        saveDatabase.Save();
    }
    public void ExpandSave_Set_tutorialPassed(int value)
    {
        saveDatabase.SaveData.Expand.tutorialPassed = value;
        saveDatabase.Save();
    }
    public void ExpandSave_Set_GIFT(int value)
    {
        saveDatabase.SaveData.Expand.GIFT = value;
        saveDatabase.Save();
    }
    public void ExpandSave_Set_GIFT_1(int value)
    {
        saveDatabase.SaveData.Expand.GIFT_1 = value;
        saveDatabase.Save();
    }

    public void ExpandSave_Set_GIFT_2(int value)
    {
        saveDatabase.SaveData.Expand.GIFT_2 = value;
        saveDatabase.Save();
    }

    public void ExpandSave_Set_firstGetCoinsForAD(int value)
    {
        saveDatabase.SaveData.Expand.firstGetCoinsForAD = value;
        saveDatabase.Save();
    }

    public void ExpandSave_Set_DAY_GIFT(string value)
    {
        saveDatabase.SaveData.Expand.DAY_GIFT = value;
        saveDatabase.Save();
    }

    public void ExpandSave_Set_VideoSwitch(string value)
    {
        saveDatabase.SaveData.Expand.VideoSwitch = value;
        saveDatabase.Save();
    }



    public void ExpandSave_Set_LeftTaps(int value)
    {
        saveDatabase.SaveData.Expand.LeftTaps = value;
        saveDatabase.Save();
    }
    /// <summary>
    /// Writes the RightTaps field, which ExpandSave_Get_RightTaps reads back.
    /// </summary>
    public void ExpandSave_Set_RightTapsi(int value)
    {
        saveDatabase.SaveData.Expand.RightTaps = value;
        saveDatabase.Save();
    }
    public void ExpandSave_Set_PermanentShield(int value)
    {
        saveDatabase.SaveData.Expand.PermanentShield = value;
        saveDatabase.Save();
    }
    public void ExpandSave_Set_Freecheckpoints_Number(int value)
    {
        saveDatabase.SaveData.Expand.Freecheckpoints_Number = value;
        saveDatabase.Save();
    }

    public void ExpandSave_Set_SaveName(string value)
    {
        saveDatabase.SaveData.Expand.SaveName = value;
        saveDatabase.Save();
    }
    public void ExpandSave_Set_seedInputFieldText(string value)
    {
        saveDatabase.SaveData.Expand.seedInputFieldText = value;
        saveDatabase.Save();
    }
    public void ExpandSave_Set_tilesInputFieldText(string value)
    {
        saveDatabase.SaveData.Expand.tilesInputFieldText = value;
        saveDatabase.Save();
    }
    public void ExpandSave_Set_coinsInputFieldText(string value)
    {
        saveDatabase.SaveData.Expand.coinsInputFieldText = value;
        saveDatabase.Save();
    }
    public void ExpandSave_Set_easySliderValue(float value)
    {
        saveDatabase.SaveData.Expand.easySliderValue = value;
        saveDatabase.Save();
    }
    public void ExpandSave_Set_mediumSliderValue(float value)
    {
        saveDatabase.SaveData.Expand.mediumSliderValue = value;
        saveDatabase.Save();
    }
    public void ExpandSave_Set_hardSliderValue(float value)
    {
        saveDatabase.SaveData.Expand.hardSliderValue = value;
        saveDatabase.Save();
    }
    public void ExpandSave_Set_IsChina(string value)
    {
        saveDatabase.SaveData.Expand.IsChina = value;
        saveDatabase.Save();
    }
    /// <summary>
    /// Writes the cnActivitySignDay field.
    /// </summary>
    public void ExpandSave_Set_cnActivitySignInDay(int value)
    {
        saveDatabase.SaveData.Expand.cnActivitySignDay = value;
        saveDatabase.Save();
    }
    /// <summary>
    /// Writes the cnLastSignTime field, which ExpandSave_Get_cnLastSignInDay returns.
    /// </summary>
    public void ExpandSave_Set_cnLastSignInDay(System.DateTime value)
    {
        saveDatabase.SaveData.Expand.cnLastSignTime = value;
        saveDatabase.Save();
    }
    public void ExpandSave_Set_LastBuyGoods(System.DateTime value)
    {
        saveDatabase.SaveData.Expand.lastBuyGoods = value;
        saveDatabase.Save();
    }
    /// <summary>
    /// Every ExpandSave getter returns its field without saving or supplying a default.
    /// </summary>
    public int ExpandSave_Get_FirstDay() {
        return saveDatabase.SaveData.Expand.FirstDay;

    }
    public int ExpandSave_Get_tutorialPassed()
    {
        return saveDatabase.SaveData.Expand.tutorialPassed;

    }
    public int ExpandSave_Get_GIFT()
    {
        return saveDatabase.SaveData.Expand.GIFT;

    }
    public int ExpandSave_Get_GIFT_1()
    {
        return saveDatabase.SaveData.Expand.GIFT_1;

    }
    public int ExpandSave_Get_GIFT_2()
    {
        return saveDatabase.SaveData.Expand.GIFT_2;

    }
    public int ExpandSave_Get_firstGetCoinsForAD()
    {
        return saveDatabase.SaveData.Expand.firstGetCoinsForAD;

    }
    public string ExpandSave_Get_DAY_GIFT()
    {
        return saveDatabase.SaveData.Expand.DAY_GIFT;

    }
    public string ExpandSave_Get_VideoSwitch()
    {
        return saveDatabase.SaveData.Expand.VideoSwitch;

    }



    public int ExpandSave_Get_LeftTaps()
    {
        return saveDatabase.SaveData.Expand.LeftTaps;

    }
    public int ExpandSave_Get_RightTaps()
    {
        return saveDatabase.SaveData.Expand.RightTaps;

    }
    public int ExpandSave_Get_PermanentShield()
    {
        return saveDatabase.SaveData.Expand.PermanentShield;

    }
    public int ExpandSave_Get_Freecheckpoints_Number()
    {
        return saveDatabase.SaveData.Expand.Freecheckpoints_Number;

    }

    public string ExpandSave_Get_SaveName()
    {
        return saveDatabase.SaveData.Expand.SaveName;
    }
    public string ExpandSave_Get_seedInputFieldText()
    {
        return saveDatabase.SaveData.Expand.seedInputFieldText;
    }
    public string ExpandSave_Get_tilesInputFieldText()
    {
        return saveDatabase.SaveData.Expand.tilesInputFieldText;
    }
    public string ExpandSave_Get_coinsInputFieldText()
    {
        return saveDatabase.SaveData.Expand.coinsInputFieldText;
    }
    public float ExpandSave_Get_easySliderValue()
    {
        return saveDatabase.SaveData.Expand.easySliderValue;
    }
    public float ExpandSave_Get_mediumSliderValue()
    {
        return saveDatabase.SaveData.Expand.mediumSliderValue;
    }
    public float ExpandSave_Get_hardSliderValue()
    {
        return saveDatabase.SaveData.Expand.hardSliderValue;
    }
    public string ExpandSave_Get_IsChina()
    {
        return saveDatabase.SaveData.Expand.IsChina;
    }
    public int ExpandSave_Get_cnActivitySignInDay()
    {
        return saveDatabase.SaveData.Expand.cnActivitySignDay;
    }
    public System.DateTime ExpandSave_Get_cnLastSignInDay()
    {
        return saveDatabase.SaveData.Expand.cnLastSignTime;
    }
    public System.DateTime ExpandSave_Get_LastBuyGoods()
    {
        return saveDatabase.SaveData.Expand.lastBuyGoods;
    }






    //-----------------DailyChallengeSave-------

    public void DailyChallengeSave_Set_todayDiscount(int value)
    {
        // Each DailyChallengeSave setter stores its value as given and saves.
        saveDatabase.SaveData.dailyChallenge.todayDiscount = value;
        saveDatabase.Save();
    }
    public void DailyChallengeSave_Set_todayDiscountRate(int value)
    {
        saveDatabase.SaveData.dailyChallenge.todayDiscountRate = value;
        saveDatabase.Save();
    }
    /// <summary>
    /// Stores the given count in buyGiftPackTimes, replacing it rather than adding to it.
    /// </summary>
    public void DailyChallengeSave_Set_buyGiftPack(int value)
    {
        saveDatabase.SaveData.dailyChallenge.buyGiftPackTimes = value;
        saveDatabase.Save();
    }
    /// <summary>
    /// Stores whether the lottery can be drawn and saves.
    /// </summary>
    public void DailyChallengeSave_Set_dayCanDrawLottery(bool value)
    {
        saveDatabase.SaveData.dailyChallenge.dayCanDrawLottery = value;
        saveDatabase.Save();
    }
    public void DailyChallengeSave_Set_residueDegree(int value)
    {
        saveDatabase.SaveData.dailyChallenge.residueDegree = value;
        saveDatabase.Save();
    }

    public int DailyChallengeSave_Get_todayDiscount()
    {
        return saveDatabase.SaveData.dailyChallenge.todayDiscount;
    }
    public int DailyChallengeSave_Get_todayDiscountRate()
    {
        return saveDatabase.SaveData.dailyChallenge.todayDiscountRate;
    }
    public int DailyChallengeSave_Get_buyGiftPack()
    {
        return saveDatabase.SaveData.dailyChallenge.buyGiftPackTimes;
    }
    public bool DailyChallengeSave_Get_dayCanDrawLottery()
    {
        return saveDatabase.SaveData.dailyChallenge.dayCanDrawLottery;
    }
    public int DailyChallengeSave_Get_residueDegree()
    {
        return saveDatabase.SaveData.dailyChallenge.residueDegree;
    }




    //----playerSave-UID
    public void PlayerSave_Set_UID(string value)
    {
        // Stores the player UID and saves.
        saveDatabase.SaveData.player.UID = value;
        saveDatabase.Save();
    }
    public string PlayerSave_Get_UID()
    {
        return saveDatabase.SaveData.player.UID;
    }






}
