/*
 * Holds the whole persisted game state as one object graph of nested save classes that
 * FullSerializer writes and reads, with short fsProperty keys on the level-progress types. Each
 * section is reached through a property that creates a default when its field is null, so a
 * SaveData from the empty constructor fills in section by section on first access, while
 * CreateEmpty builds several sections up front. The copy constructor builds a separate graph
 * through each nested type's copy constructor. GetProgressForLevel, GetTutorialProgress and
 * GetDailyChallangeRecordForDifficulty insert a default entry for a missing key and return the
 * stored instance, so callers edit it in place.
 */
using System;
using System.Collections.Generic;
using FullSerializer;

/// <summary>
/// FullSerializer's fsObject attribute tags this model with version string "1" and an empty list of
/// earlier model types, so no older layout is declared for migration.
/// </summary>
[FullSerializer.fsObject("1", new System.Type[] { })]
public class SaveData
{
	[FullSerializer.fsObject]
	public class SettingsSave
	{
		public float masterVolume;

		public float musicVolume;

		public float soundVolume;

		public string language;

		public bool tapIndicator;

		public CloudSaveAutoSync autoSync;

		/// <summary>
		/// Defaults are full volume on all three channels, tap indicator on, an empty language
		/// string and cloud auto-sync left Undecided.
		/// </summary>
		public SettingsSave()
		{
			this.masterVolume = 1f;
			this.musicVolume = 1f;
			this.soundVolume = 1f;
			this.tapIndicator = true;
			this.language = string.Empty;
			this.autoSync = CloudSaveAutoSync.Undecided;
		}

		/// <summary>
		/// Every field is a value type, an enum or an immutable string, so the copy shares no
		/// mutable state with the source.
		/// </summary>
		public SettingsSave(SaveData.SettingsSave other)
		{
			this.masterVolume = other.masterVolume;
			this.musicVolume = other.musicVolume;
			this.soundVolume = other.soundVolume;
			this.language = other.language;
			this.tapIndicator = other.tapIndicator;
			this.autoSync = other.autoSync;
		}
	}

	[FullSerializer.fsObject]
	public class PlayerSave
	{
		public int coins;

		public bool tutorialCompleted;

		public CharacterId selectedCharacter;

		public SaveData.LevelId lastPlayedStage;

		public bool rateItSuppressed;

		public bool removeAdsPurchased;

		public bool freeCheckpointsPurchased;

		public bool removeAdsGiven;

		public bool receiptChecked;

		public bool unlockedAll;

		public bool unlockedAllCharacter;

		public bool unlockedCharacter12;

		public bool permanentShield;

		public int lastRecievedRewardCoin;

		public int playCount;

		public int dailyChallengeLeaderboardScore;

		public int jumpCount;

		public int dieBySpikesCount;

		public int jumpOverSpikesCount;

		public int jumpUpCount;

		public int shieldCount;

		public int shieldDailyCount;

		public string UID;

		public PlayerSave(SaveData.PlayerSave other)
		{
			this.coins = other.coins;
			this.tutorialCompleted = other.tutorialCompleted;
			this.selectedCharacter = other.selectedCharacter;
			// LevelId is a struct, so the copy is an independent value and later changes to the
			// source's stage do not reach this one.
			this.lastPlayedStage = new SaveData.LevelId(other.lastPlayedStage);
			this.rateItSuppressed = other.rateItSuppressed;
			this.removeAdsPurchased = other.removeAdsPurchased;
			this.removeAdsGiven = other.removeAdsGiven;
			this.receiptChecked = other.receiptChecked;
			this.unlockedAll = other.unlockedAll;
			this.lastRecievedRewardCoin = other.lastRecievedRewardCoin;
			this.playCount = other.playCount;
			this.dailyChallengeLeaderboardScore = other.dailyChallengeLeaderboardScore;
			this.jumpCount = other.jumpCount;
			this.dieBySpikesCount = other.dieBySpikesCount;
			this.jumpOverSpikesCount = other.jumpOverSpikesCount;
			this.jumpUpCount = other.jumpUpCount;
			this.freeCheckpointsPurchased = other.freeCheckpointsPurchased;
			this.unlockedAllCharacter = other.unlockedAllCharacter;
			this.unlockedCharacter12 = other.unlockedCharacter12;
			this.permanentShield = other.permanentShield;
			this.shieldCount = other.shieldCount;
			this.shieldDailyCount = other.shieldDailyCount;
			this.UID = other.UID;
		}

		/// <summary>
		/// A new player starts with 50 coins, lastRecievedRewardCoin at 10, Blob selected, stage
		/// (0, 0), UID "none" and every counter and flag at zero or false; Blob is also the
		/// character the OwnedCharacters getter seeds, so the default selection is owned.
		/// </summary>
		public PlayerSave()
		{
			this.selectedCharacter = CharacterId.Blob;
			this.lastPlayedStage = new SaveData.LevelId(0, 0);
			this.coins = 50;
			this.lastRecievedRewardCoin = 10;
			this.tutorialCompleted = false;
			this.rateItSuppressed = false;
			this.freeCheckpointsPurchased = false;
			this.unlockedAllCharacter = false;
			this.unlockedCharacter12 = false;
			this.permanentShield = false;
			this.removeAdsPurchased = false;
			this.removeAdsGiven = false;
			this.receiptChecked = false;
			this.playCount = 0;
			this.dailyChallengeLeaderboardScore = 0;
			this.jumpCount = 0;
			this.dieBySpikesCount = 0;
			this.jumpOverSpikesCount = 0;
			this.jumpUpCount = 0;
			this.shieldCount = 0;
			this.shieldDailyCount = 0;
			this.UID = "none";
		}
	}

	[FullSerializer.fsObject]
	public class VoiceMakerSave
	{
		public List<VoiceType> existsVoiceType;

		/// <summary>
		/// A new instance has no field initializer, so the null test passes and the list starts
		/// empty.
		/// </summary>
		public VoiceMakerSave()
		{
			if (this.existsVoiceType == null)
			{
				this.existsVoiceType = new List<VoiceType>();
			}
		}
	}

	[FullSerializer.fsObject]
	public class MusicSave
	{
		public MusicType type;

		public MusicSave(SaveData.MusicSave other)
		{
			this.type = other.type;
		}

		public MusicSave(MusicType musicType)
		{
			this.type = musicType;
		}
	}

	[FullSerializer.fsObject]
	public class SelectedMusicSave
	{
		public MusicType music;

		public SelectedMusicSave(SaveData.SelectedMusicSave other)
		{
			this.music = other.music;
		}

		/// <summary>
		/// With no selection stored, music defaults to Ingame001.
		/// </summary>
		public SelectedMusicSave()
		{
			this.music = MusicType.Ingame001;
		}
	}

	[FullSerializer.fsObject]
	public class StatsSave
	{
		public int totalPoints;

		public int totalCoins;

		public int totalJumps;

		/// <summary>
		/// The three totals keep the int default of 0.
		/// </summary>
		public StatsSave()
		{
		}

		public StatsSave(SaveData.StatsSave other)
		{
			this.totalPoints = other.totalPoints;
			this.totalCoins = other.totalCoins;
			this.totalJumps = other.totalJumps;
		}
	}

	[FullSerializer.fsObject]
	public class CharacterSave
	{
		public CharacterId character;

		public CharacterSave(SaveData.CharacterSave other)
		{
			this.character = other.character;
		}

		public CharacterSave(CharacterId characterId)
		{
			this.character = characterId;
		}
	}

	[FullSerializer.fsObject]
	public struct PositionForSave
	{
		/// <summary>
		/// fsProperty sets the key written to the save data, so renaming the C# field keeps stored
		/// data readable, but changing the key string stops existing entries from mapping to the
		/// field.
		/// </summary>
		[fsProperty("i")]
		public int index;

		[fsProperty("h")]
		public int height;

		/// <summary>
		/// Chains to the int constructor, so both paths set index and height the same way.
		/// </summary>
		public PositionForSave(Position position) : this(position.index, position.height)
		{
		}

		public PositionForSave(int index, int height)
		{
			this.index = index;
			this.height = height;
		}

		/// <summary>
		/// Round trip: PositionForSave(new Position(4, 2)).ToPosition() gives a Position with index
		/// 4 and height 2.
		/// </summary>
		public Position ToPosition()
		{
			return new Position(this.index, this.height);
		}
	}

	[FullSerializer.fsObject]
	public class LevelProgressSave
	{
		[fsProperty("f")]
		public bool finished;

		[fsProperty("p")]
		public int pointsCollected;

		[fsProperty("t")]
		public int tries;

		/// <summary>
		/// PositionForSave is a struct with default value equality, so adding the coin at (4, 2) a
		/// second time leaves one entry and the set's Count shows the number of distinct coins.
		/// </summary>
		[fsProperty("c")]
		public HashSet<SaveData.PositionForSave> pickedUpCoins;

		[fsProperty("d")]
		public SaveData.PositionForSave lastDeathPosition;

		/// <summary>
		/// The constructor below seeds keys 0, 1 and 2, so reading any of those three lanes with
		/// the indexer finds an entry rather than throwing KeyNotFoundException.
		/// </summary>
		[fsProperty("r")]
		public Dictionary<int, Position> recordsPerLane;

		[fsProperty("ac")]
		public bool allCoinsCollected;

		[fsProperty("prc")]
		public float percent;

		[fsProperty("bprc")]
		public float bestPercent;

		/// <summary>
		/// The HashSet and Dictionary copy constructors throw ArgumentNullException on null input,
		/// so other must have non-null pickedUpCoins and recordsPerLane; lastDeathPosition is a
		/// struct and copies by assignment.
		/// </summary>
		public LevelProgressSave(SaveData.LevelProgressSave other)
		{
			this.finished = other.finished;
			this.pointsCollected = other.pointsCollected;
			this.tries = other.tries;
			this.pickedUpCoins = new HashSet<SaveData.PositionForSave>(other.pickedUpCoins);
			this.lastDeathPosition = other.lastDeathPosition;
			this.recordsPerLane = new Dictionary<int, Position>(other.recordsPerLane);
			this.allCoinsCollected = other.allCoinsCollected;
			this.percent = other.percent;
			this.bestPercent = other.bestPercent;
		}

		/// <summary>
		/// Chains to the three-argument constructor with not finished, zero points and zero tries,
		/// so both paths share one initialization.
		/// </summary>
		public LevelProgressSave() : this(false, 0, 0)
		{
		}

		public LevelProgressSave(bool finished, int pointsCollected, int tries)
		{
			this.finished = finished;
			this.pointsCollected = pointsCollected;
			this.tries = tries;
			this.percent = 0f;
			this.bestPercent = 0f;
			this.allCoinsCollected = false;
			this.pickedUpCoins = new HashSet<SaveData.PositionForSave>();
			this.recordsPerLane = new Dictionary<int, Position>();
			// Each of lanes 0, 1 and 2 starts at Position(-1, -1), the same pair given to
			// lastDeathPosition below.
			this.recordsPerLane.Add(0, new Position(-1, -1));
			this.recordsPerLane.Add(1, new Position(-1, -1));
			this.recordsPerLane.Add(2, new Position(-1, -1));
			this.lastDeathPosition = new SaveData.PositionForSave(-1, -1);
		}
	}

	[FullSerializer.fsObject]
	public struct LevelId
	{
		/// <summary>
		/// These short keys follow the same rule as PositionForSave: the string is what the save
		/// data holds.
		/// </summary>
		[fsProperty("p")]
		public int levelPack;

		[fsProperty("n")]
		public int levelNumber;

		/// <summary>
		/// Copying a struct by assignment gives the same result; this form spells the copy out
		/// field by field.
		/// </summary>
		public LevelId(SaveData.LevelId other)
		{
			this.levelPack = other.levelPack;
			this.levelNumber = other.levelNumber;
		}

		/// <summary>
		/// A new LevelId with the same pack and number equals an existing one, because struct
		/// equality compares field values, so a LevelId(1, 3) built in two places finds the same
		/// Progress entry.
		/// </summary>
		public LevelId(int levelPack, int levelNumber)
		{
			this.levelPack = levelPack;
			this.levelNumber = levelNumber;
		}
	}

	[FullSerializer.fsObject]
	public class DailyChallengeSave
	{
		public long lastLaunchTime;

		public SaveData.LevelProgressSave progress;

		public int totalTries;

		public int percent;

		public int winStreak;

		public long lastWinTime;

		public DailyChallengeDifficulty difficulty;

		public bool dailyAdvLooked;

		public bool dailyLowSelected;

		public bool dailyMediumSelected;

		public bool dailyHighSelected;

		public int todayDiscount;

		public int todayDiscountRate;

		public int buyGiftPackTimes;

		public bool dayCanDrawLottery;

		public int residueDegree;

		/// <summary>
		/// The nested progress goes through the LevelProgressSave copy constructor, which reads
		/// other.progress, so a source with null progress throws here.
		/// </summary>
		public DailyChallengeSave(SaveData.DailyChallengeSave other)
		{
			this.lastLaunchTime = other.lastLaunchTime;
			this.progress = new SaveData.LevelProgressSave(other.progress);
			this.totalTries = other.totalTries;
			this.percent = other.percent;
			this.winStreak = other.winStreak;
			this.lastWinTime = other.lastWinTime;
			this.difficulty = other.difficulty;
			this.dailyAdvLooked = other.dailyAdvLooked;
			this.dailyLowSelected = other.dailyLowSelected;
			this.dailyMediumSelected = other.dailyMediumSelected;
			this.dailyHighSelected = other.dailyHighSelected;
			this.todayDiscount = other.todayDiscount;
			this.todayDiscountRate = other.todayDiscountRate;
			this.buyGiftPackTimes = other.buyGiftPackTimes;
			this.dayCanDrawLottery = other.dayCanDrawLottery;
			this.residueDegree = other.residueDegree;
		}

		/// <summary>
		/// Besides zeroed counters, buyGiftPackTimes starts at 2, residueDegree at 3 and
		/// dayCanDrawLottery at true; difficulty starts Unselected and progress is a fresh default
		/// level record.
		/// </summary>
		public DailyChallengeSave()
		{
			this.totalTries = 0;
			this.lastLaunchTime = 0L;
			this.percent = 0;
			this.difficulty = DailyChallengeDifficulty.Unselected;
			this.progress = new SaveData.LevelProgressSave();
			this.dailyAdvLooked = false;
			this.dailyLowSelected = false;
			this.dailyMediumSelected = false;
			this.dailyHighSelected = false;
			this.todayDiscount = 0;
			this.todayDiscountRate = 0;
			this.buyGiftPackTimes = 2;
			this.dayCanDrawLottery = true;
			this.residueDegree = 3;
		}
	}

	[FullSerializer.fsObject]
	public class ExpandSave
	{
		public int FirstDay;

		public int tutorialPassed;

		public int GIFT;

		public int GIFT_1;

		public int GIFT_2;

		public int firstGetCoinsForAD;

		public string DAY_GIFT;

		public string VideoSwitch;

		public int LeftTaps;

		public int RightTaps;

		public int PermanentShield;

		public int Freecheckpoints_Number;

		public string SaveName;

		public string seedInputFieldText;

		public string tilesInputFieldText;

		public string coinsInputFieldText;

		public float easySliderValue;

		public float mediumSliderValue;

		public float hardSliderValue;

		public string IsChina;

		public int cnActivitySignDay;

		public DateTime cnLastSignTime;

		public DateTime lastBuyGoods;

		/// <summary>
		/// All fields are ints, floats, immutable strings or DateTime structs, so this
		/// field-by-field copy is fully independent of the source.
		/// </summary>
		public ExpandSave(SaveData.ExpandSave other)
		{
			this.FirstDay = other.FirstDay;
			this.tutorialPassed = other.tutorialPassed;
			this.GIFT = other.GIFT;
			this.GIFT_1 = other.GIFT_1;
			this.GIFT_2 = other.GIFT_2;
			this.firstGetCoinsForAD = other.firstGetCoinsForAD;
			this.DAY_GIFT = other.DAY_GIFT;
			this.VideoSwitch = other.VideoSwitch;
			this.LeftTaps = other.LeftTaps;
			this.RightTaps = other.RightTaps;
			this.PermanentShield = other.PermanentShield;
			this.Freecheckpoints_Number = other.Freecheckpoints_Number;
			this.SaveName = other.SaveName;
			this.seedInputFieldText = other.seedInputFieldText;
			this.tilesInputFieldText = other.tilesInputFieldText;
			this.coinsInputFieldText = other.coinsInputFieldText;
			this.easySliderValue = other.easySliderValue;
			this.mediumSliderValue = other.mediumSliderValue;
			this.hardSliderValue = other.hardSliderValue;
			this.IsChina = other.IsChina;
			this.cnActivitySignDay = other.cnActivitySignDay;
			this.cnLastSignTime = other.cnLastSignTime;
			this.lastBuyGoods = other.lastBuyGoods;
		}

		/// <summary>
		/// DAY_GIFT and VideoSwitch start null rather than empty, so readers of those two strings
		/// must allow null; both DateTime fields start at DateTime.MinValue.
		/// </summary>
		public ExpandSave()
		{
			this.FirstDay = 0;
			this.tutorialPassed = 0;
			this.GIFT = 0;
			this.GIFT_1 = 0;
			this.GIFT_2 = 0;
			this.firstGetCoinsForAD = 0;
			this.DAY_GIFT = null;
			this.VideoSwitch = null;
			this.LeftTaps = 0;
			this.RightTaps = 0;
			this.PermanentShield = 0;
			this.Freecheckpoints_Number = 0;
			this.SaveName = "Test";
			this.seedInputFieldText = "0";
			this.tilesInputFieldText = "1";
			this.coinsInputFieldText = "100";
			this.easySliderValue = 1f;
			this.mediumSliderValue = 1f;
			this.hardSliderValue = 1f;
			this.IsChina = string.Empty;
			this.cnActivitySignDay = 0;
			this.cnLastSignTime = DateTime.MinValue;
			this.lastBuyGoods = DateTime.MinValue;
		}
	}

	[FullSerializer.fsObject]
	public class DailyChallengeRecord
	{
		public int totalScore;

		public DailyChallengeRecord(SaveData.DailyChallengeRecord other)
		{
			this.totalScore = other.totalScore;
		}

		/// <summary>
		/// Records created on demand by GetDailyChallangeRecordForDifficulty start from this zero
		/// score.
		/// </summary>
		public DailyChallengeRecord()
		{
			this.totalScore = 0;
		}
	}

	[FullSerializer.fsObject]
	public class TutorialProgressSave
	{
		[FullSerializer.fsProperty("t")]
		public int tries;

		[FullSerializer.fsProperty("f")]
		public bool finished;

		public TutorialProgressSave(SaveData.TutorialProgressSave other)
		{
			this.tries = other.tries;
			this.finished = other.finished;
		}

		/// <summary>
		/// Chains to the two-argument constructor with zero tries and not finished.
		/// </summary>
		public TutorialProgressSave() : this(0, false)
		{
		}

		public TutorialProgressSave(int tries, bool finished)
		{
			this.tries = tries;
			this.finished = finished;
		}
	}

	// After the empty constructor every one of these fields is null; the same-named properties
	// below create a default on read, while qualitySettings has no such property and stays null
	// until set.
	public SaveData.SettingsSave settings;

	public QualitySettingsData qualitySettings;

	public SaveData.PlayerSave player;

	public SaveData.VoiceMakerSave voiceMakerSettingsSave;

	public List<SaveData.MusicSave> ownedMusicList;

	public SaveData.SelectedMusicSave selectedMusic;

	public SaveData.StatsSave stats;

	public List<SaveData.CharacterSave> ownedCharacters;

	public List<int> purchasedPacks;

	public Dictionary<SaveData.LevelId, SaveData.LevelProgressSave> progress;

	public Dictionary<int, bool> winLevelGiftDict;

	public SaveData.DailyChallengeSave dailyChallenge;

	public SaveData.ExpandSave expand;

	public Dictionary<DailyChallengeDifficulty, SaveData.DailyChallengeRecord> dailyChallengeRecords;

	public Dictionary<int, SaveData.TutorialProgressSave> tutorialProgress;

	// Each getter below uses the same pattern: the first read on a null field stores a fresh
	// default, and later reads return that same instance, so changes made through the property
	// stay in this SaveData.
	public SaveData.SettingsSave Settings
	{
		get
		{
			if (this.settings == null)
			{
				this.settings = new SaveData.SettingsSave();
			}
			return this.settings;
		}
	}

	public SaveData.PlayerSave Player
	{
		get
		{
			if (this.player == null)
			{
				this.player = new SaveData.PlayerSave();
			}
			return this.player;
		}
	}

	// Repairs two levels: a missing section and a section whose list was set to null both come
	// back with an empty list.
	public SaveData.VoiceMakerSave VoiceMakerSettingsSave
	{
		get
		{
			if (this.voiceMakerSettingsSave == null)
			{
				this.voiceMakerSettingsSave = new SaveData.VoiceMakerSave();
			}
			if (this.voiceMakerSettingsSave.existsVoiceType == null)
			{
				this.voiceMakerSettingsSave.existsVoiceType = new List<VoiceType>();
			}
			return this.voiceMakerSettingsSave;
		}
	}

	public List<SaveData.MusicSave> OwnedMusicList
	{
		get
		{
			if (this.ownedMusicList == null)
			{
				this.ownedMusicList = new List<SaveData.MusicSave>();
			}
			return this.ownedMusicList;
		}
	}

	public SaveData.SelectedMusicSave SelectedMusic
	{
		get
		{
			if (this.selectedMusic == null)
			{
				this.selectedMusic = new SaveData.SelectedMusicSave();
			}
			return this.selectedMusic;
		}
	}

	public SaveData.StatsSave Stats
	{
		get
		{
			if (this.stats == null)
			{
				this.stats = new SaveData.StatsSave();
			}
			return this.stats;
		}
	}

	// A null list is rebuilt holding one CharacterSave for Blob, so a new save owns the starting
	// character; a list that exists but is empty is returned as is.
	public List<SaveData.CharacterSave> OwnedCharacters
	{
		get
		{
			if (this.ownedCharacters == null)
			{
				this.ownedCharacters = new List<SaveData.CharacterSave>();
				this.ownedCharacters.Add(new SaveData.CharacterSave(CharacterId.Blob));
			}
			return this.ownedCharacters;
		}
	}

	public List<int> PurchasedPacks
	{
		get
		{
			if (this.purchasedPacks == null)
			{
				this.purchasedPacks = new List<int>();
			}
			return this.purchasedPacks;
		}
	}

	public Dictionary<SaveData.LevelId, SaveData.LevelProgressSave> Progress
	{
		get
		{
			if (this.progress == null)
			{
				this.progress = new Dictionary<SaveData.LevelId, SaveData.LevelProgressSave>();
			}
			return this.progress;
		}
	}

	public Dictionary<int, bool> WinLevelGiftDict
	{
		get
		{
			if (this.winLevelGiftDict == null)
			{
				this.winLevelGiftDict = new Dictionary<int, bool>();
			}
			return this.winLevelGiftDict;
		}
	}

	public SaveData.DailyChallengeSave DailyChallenge
	{
		get
		{
			if (this.dailyChallenge == null)
			{
				this.dailyChallenge = new SaveData.DailyChallengeSave();
			}
			return this.dailyChallenge;
		}
	}

	public SaveData.ExpandSave Expand
	{
		get
		{
			if (this.expand == null)
			{
				this.expand = new SaveData.ExpandSave();
			}
			return this.expand;
		}
	}

	public Dictionary<DailyChallengeDifficulty, SaveData.DailyChallengeRecord> DailyChallengeRecords
	{
		get
		{
			if (this.dailyChallengeRecords == null)
			{
				this.dailyChallengeRecords = new Dictionary<DailyChallengeDifficulty, SaveData.DailyChallengeRecord>();
			}
			return this.dailyChallengeRecords;
		}
	}

	public Dictionary<int, SaveData.TutorialProgressSave> TutorialProgress
	{
		get
		{
			if (this.tutorialProgress == null)
			{
				this.tutorialProgress = new Dictionary<int, SaveData.TutorialProgressSave>();
			}
			return this.tutorialProgress;
		}
	}

	public SaveData()
	{
	}

	// Reading other through its properties first fills any of other's null sections with defaults,
	// so copying can mutate the source; QualityManager.Instance must exist when this runs.
	public SaveData(SaveData other)
	{
		this.settings = new SaveData.SettingsSave(other.Settings);
		// Quality is taken from what QualityManager.GetQuality reports at copy time, not from
		// other.qualitySettings.
		this.qualitySettings = new QualitySettingsData(QualityManager.Instance.GetQuality());
		this.player = new SaveData.PlayerSave(other.Player);
		// The voice maker section starts as a new empty one, with none of other's voice types in
		// it.
		this.voiceMakerSettingsSave = new SaveData.VoiceMakerSave();
		this.ownedMusicList = new List<SaveData.MusicSave>();
		int musicIndex = 0;
		// Each MusicSave is rebuilt with its copy constructor, so the new list holds separate
		// objects with the same MusicType values.
		while (musicIndex < other.OwnedMusicList.Count)
		{
			this.ownedMusicList.Add(new SaveData.MusicSave(other.OwnedMusicList[musicIndex]));
			musicIndex++;
		}
		this.selectedMusic = new SaveData.SelectedMusicSave(other.SelectedMusic);
		this.stats = new SaveData.StatsSave(other.Stats);
		this.ownedCharacters = new List<SaveData.CharacterSave>();
		// The loop condition reads OwnedCharacters first, which replaces a null field with the
		// Blob list, so indexing the raw field inside the loop finds a list.
		for (int i = 0; i < other.OwnedCharacters.Count; i++)
		{
			this.ownedCharacters.Add(new SaveData.CharacterSave(other.ownedCharacters[i]));
		}
		// The list holds ints, so the copy is independent of the source.
		this.purchasedPacks = new List<int>(other.PurchasedPacks);
		this.progress = new Dictionary<SaveData.LevelId, SaveData.LevelProgressSave>();
		foreach (SaveData.LevelId key in other.Progress.Keys)
		{
			// Each level's progress is cloned through the copy constructor, so editing a level in
			// the copy leaves the source's coin set and lane records untouched. A source whose
			// progress was never set gets the lazy default.
			this.progress.Add(new SaveData.LevelId(key), new SaveData.LevelProgressSave(other.Progress[key]));
		}
		this.dailyChallenge = new SaveData.DailyChallengeSave(other.DailyChallenge);
		this.dailyChallengeRecords = new Dictionary<DailyChallengeDifficulty, SaveData.DailyChallengeRecord>();
		foreach (DailyChallengeDifficulty difficulty in other.DailyChallengeRecords.Keys)
		{
			// The field was just assigned, so the getter here returns the new dictionary and never
			// takes its create-on-null path.
			this.DailyChallengeRecords.Add(difficulty, new SaveData.DailyChallengeRecord(other.DailyChallengeRecords[difficulty]));
		}
		this.tutorialProgress = new Dictionary<int, SaveData.TutorialProgressSave>();
		foreach (int tutorialSection in other.TutorialProgress.Keys)
		{
			// Same pattern as the daily records: the getter returns the dictionary assigned one
			// line above, and each entry is a copied TutorialProgressSave.
			this.TutorialProgress.Add(tutorialSection, new SaveData.TutorialProgressSave(other.TutorialProgress[tutorialSection]));
		}
		// The gift dictionary is copied, so a change through either does not show in the other.
		this.winLevelGiftDict = new Dictionary<int, bool>(other.WinLevelGiftDict);
		this.expand = new SaveData.ExpandSave(other.Expand);
	}

	// Get-or-create: when the key is missing, a default progress is built and stored first.
	// Example: the first call with (2, 5) stores and returns an unfinished record with zero tries
	// and the three lanes seeded; a second call with (2, 5) returns that same object, so changes
	// to it show up in Progress.
	public SaveData.LevelProgressSave GetProgressForLevel(int levelPackNumber, int levelNumber)
	{
		SaveData.LevelProgressSave levelProgressSave = null;
		if (!this.Progress.TryGetValue(new SaveData.LevelId(levelPackNumber, levelNumber), out levelProgressSave))
		{
			levelProgressSave = new SaveData.LevelProgressSave();
			this.Progress.Add(new SaveData.LevelId(levelPackNumber, levelNumber), levelProgressSave);
		}
		return levelProgressSave;
	}

	// Same get-or-create rule as GetProgressForLevel: a missing section is stored with zero tries
	// and not finished, and a repeated call returns the stored object.
	public SaveData.TutorialProgressSave GetTutorialProgress(int tutorialSection)
	{
		SaveData.TutorialProgressSave tutorialProgressSave = null;
		if (!this.TutorialProgress.TryGetValue(tutorialSection, out tutorialProgressSave))
		{
			tutorialProgressSave = new SaveData.TutorialProgressSave();
			this.TutorialProgress.Add(tutorialSection, tutorialProgressSave);
		}
		return tutorialProgressSave;
	}

	// Returns the stored record when present; otherwise a record with totalScore 0 is stored under
	// difficulty and returned, so the next call for that difficulty gets the same object.
	public SaveData.DailyChallengeRecord GetDailyChallangeRecordForDifficulty(DailyChallengeDifficulty difficulty)
	{
		SaveData.DailyChallengeRecord dailyChallengeRecord = null;
		if (this.DailyChallengeRecords.TryGetValue(difficulty, out dailyChallengeRecord))
		{
			return dailyChallengeRecord;
		}
		dailyChallengeRecord = new SaveData.DailyChallengeRecord();
		this.DailyChallengeRecords.Add(difficulty, dailyChallengeRecord);
		return dailyChallengeRecord;
	}

	// Fills player, progress, settings, stats, dailyChallenge, winLevelGiftDict and expand
	// directly; the other sections, such as ownedCharacters and ownedMusicList, stay null until
	// their properties are first read.
	public static SaveData CreateEmpty()
	{
		SaveData saveData = new SaveData();
		if (saveData.player == null)
		{
			saveData.player = new SaveData.PlayerSave();
		}
		if (saveData.progress == null)
		{
			saveData.progress = new Dictionary<SaveData.LevelId, SaveData.LevelProgressSave>();
		}
		if (saveData.settings == null)
		{
			saveData.settings = new SaveData.SettingsSave();
		}
		if (saveData.stats == null)
		{
			saveData.stats = new SaveData.StatsSave();
		}
		if (saveData.dailyChallenge == null)
		{
			saveData.dailyChallenge = new SaveData.DailyChallengeSave();
			// The DailyChallengeSave constructor already builds a default progress; this line
			// swaps it for another fresh default record.
			saveData.dailyChallenge.progress = new SaveData.LevelProgressSave();
		}
		if (saveData.winLevelGiftDict == null)
		{
			saveData.winLevelGiftDict = new Dictionary<int, bool>();
		}
		if (saveData.expand == null)
		{
			saveData.expand = new SaveData.ExpandSave();
		}
		// The three volumes end at 1 whatever the SettingsSave constructor assigned.
		saveData.settings.masterVolume = 1f;
		saveData.settings.musicVolume = 1f;
		saveData.settings.soundVolume = 1f;
		return saveData;
	}
}
