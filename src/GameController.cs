using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a stage of the game scene: the normal stage, tutorial section or daily challenge handed to
/// the scene by SceneLoader ("stageData", "tutorialData", "dailyChallenge"). It builds the level,
/// raises onInitialized, and between StartGame and the end (FinishGame, or KillBall with no shield
/// left) the ball rolls; the end is recorded through SaveManager and raises onGameEnded.
/// </summary>
public class GameController : MonoBehaviour
{
	public const int MenuScene = 0;

	public const int GameScene = 4;

	public static GameController Instance { get; private set; }

	public LevelController levelController;

	public BallController ballController;

	public PlayStatsController playStatsController;

	public InputController inputController;

	public BigPercent percentInBackground;

	public StageData stageData;

	public TutorialData tutorialData;

	public DailyChallengeData dailyChallengeData;

	/// <summary>Where the ball starts: a checkpoint's column when restarting from one.</summary>
	public Checkpoint startCheckpoint;

	public GameState state = GameState.MENU;

	private bool paused;

	public Action onInitialized = delegate { };

	public Action onGameStarted = delegate { };

	public Action<bool> onGameEnded = delegate { };

	public Action onShieldUsed = delegate { };

	public Action<ShieldToggleGraphics> onShieldPackSelection = delegate { };

	public Action onRefreshShieldCounter = delegate { };

	public PlayStats PlayStats
	{
		get { return playStatsController.PlayStats; }
	}

	public bool IsNormalStage
	{
		get { return stageData != null; }
	}

	public bool IsTutorial
	{
		get { return tutorialData != null; }
	}

	public bool IsDailyChallenge
	{
		get { return dailyChallengeData != null; }
	}

	void Awake()
	{
		Instance = this;
		Hashtable data = SceneLoader.Data ?? new Hashtable();
		stageData = data["stageData"] as StageData;
		tutorialData = data["tutorialData"] as TutorialData;
		dailyChallengeData = data["dailyChallenge"] as DailyChallengeData;
		startCheckpoint = data["checkpoint"] as Checkpoint;
	}

	IEnumerator Start()
	{
		yield return null;
		Level level = levelController.level;
		if (IsDailyChallenge)
		{
			DailyChallengeBuilder.Instance.Build(level, dailyChallengeData);
		}
		else
		{
			level.Load(IsTutorial ? tutorialData.levelResource : stageData.levelResource);
		}
		Position start = startCheckpoint != null ? startCheckpoint.position : new Position(0, 0);
		ballController.Place(start);
		playStatsController.lastCheckpoint = startCheckpoint;
		inputController.AddInputListener(ballController);
		onInitialized();
	}

	public void StartGame()
	{
		if (state != GameState.MENU)
		{
			return;
		}
		state = GameState.Playing;
		if (paused)
		{
			paused = false;
			ballController.StartRolling();
			return;
		}
		if (IsNormalStage)
		{
			SaveManager.Instance.IncrementNumberOfTries(stageData.levelPackNumber, stageData.levelNumber);
			SaveManager.Instance.IncrementPlayCount();
		}
		else if (IsDailyChallenge)
		{
			SaveManager.Instance.IncrementDailyTries();
			SaveManager.Instance.Save();
		}
		else
		{
			SaveManager.Instance.IncrementTutorialTries(tutorialData.sectionNumber);
			SaveManager.Instance.Save();
		}
		ballController.StartRolling();
		onGameStarted();
	}

	/// <summary>
	/// The HUD's pause button: stops the ball; pressed again, the run goes on from where it stopped
	/// (the shield pack was paid when the run started, so nothing is spent again).
	/// </summary>
	public void PauseGame()
	{
		if (paused)
		{
			StartGame();
			return;
		}
		if (state != GameState.Playing)
		{
			return;
		}
		state = GameState.MENU;
		paused = true;
		ballController.StopRolling();
	}

	public void FinishGame()
	{
		if (state != GameState.Playing)
		{
			return;
		}
		PlayStats.progress = 1f;
		End(true);
	}

	/// <summary>The ball hits something: a shield takes the hit, else the run fails (not while invincible).
	/// With the input off (the HUD's menu button) the run fails whatever the shields.</summary>
	public void KillBall()
	{
		if (state != GameState.Playing || ballController.DebugInvincible && inputController.inputEnaled)
		{
			return;
		}
		if (PlayStats.shields > 0 && inputController.inputEnaled)
		{
			PlayStats.shields--;
			onRefreshShieldCounter();
			return;
		}
		End(false);
	}

	private void End(bool success)
	{
		state = success ? GameState.FinishedSuccess : GameState.FinishedFailed;
		ballController.StopRolling();
		Position position = ballController.ball.GetPosition();
		if (IsNormalStage)
		{
			if (!success)
			{
				SaveManager.Instance.BallKilled(stageData.levelPackNumber, stageData.levelNumber, position);
			}
			SaveManager.Instance.GameEnded(stageData.levelPackNumber, stageData.levelNumber, PlayStats, success);
		}
		else if (IsDailyChallenge)
		{
			SaveManager.Instance.BallKilledOnDaily(dailyChallengeData.difficulty, position, Mathf.RoundToInt(PlayStats.progress * 100f));
			SaveManager.Instance.DailyChallengeEnded(PlayStats, success);
		}
		else
		{
			SaveManager.Instance.TutorialEnded(tutorialData.sectionNumber, PlayStats, success);
			if (success && tutorialData.sectionNumber >= ConfigDatabase.Instance.tutorialConfig.lastTutorial)
			{
				SaveManager.Instance.RegisterTutorialCompleted();
			}
		}
		onGameEnded(success);
	}

	/// <summary>Loads this stage again, from the last checkpoint if asked; it starts on SceneLoader.ActivateLevel.</summary>
	public void RestartGame(bool fromCheckpoint)
	{
		Hashtable data = new Hashtable(SceneLoader.Data ?? new Hashtable());
		data["checkpoint"] = fromCheckpoint ? playStatsController.lastCheckpoint : null;
		SceneLoader.LoadLevel(GameScene, true, data, true);
	}

	/// <summary>
	/// Loads the stage after this one (the first of the next pack after a pack's last), or the next
	/// tutorial section; after the last section, the first stage.
	/// </summary>
	public void NextLevel()
	{
		Hashtable data = new Hashtable();
		if (IsTutorial && tutorialData.sectionNumber < ConfigDatabase.Instance.tutorialConfig.lastTutorial)
		{
			TutorialData next = new TutorialData();
			next.sectionNumber = tutorialData.sectionNumber + 1;
			next.levelResource = "tutorial" + next.sectionNumber;
			data["tutorialData"] = next;
		}
		else
		{
			StageData next = new StageData();
			if (!IsTutorial)
			{
				next.levelPackNumber = stageData.levelPackNumber;
				next.levelNumber = stageData.levelNumber + 1;
			}
			if (next.levelNumber >= Database.Instance.levelPacks[next.levelPackNumber].levelResources.Length)
			{
				next.levelPackNumber++;
				next.levelNumber = 0;
			}
			next.levelResource = Database.Instance.levelPacks[next.levelPackNumber].levelResources[next.levelNumber];
			data["stageData"] = next;
		}
		SceneLoader.LoadLevel(GameScene, true, data, true);
	}

	/// <summary>Loads the main menu, opening the store there when asked; it shows on SceneLoader.ActivateLevel.</summary>
	public void ReturnToMainMenu(bool openShop)
	{
		Hashtable data = new Hashtable();
		data["openShop"] = openShop;
		SceneLoader.LoadLevel(MenuScene, true, data, true);
	}

	/// <summary>Changes to the next owned track when more than one is owned; false when there is none to change to.</summary>
	public bool BeginMusicSelect()
	{
		var owned = SaveManager.Instance.GetOwnedMusicList();
		if (owned.Count < 2)
		{
			return false;
		}
		var current = SaveManager.Instance.GetSelectedMusic();
		SaveManager.Instance.SetSelectedMusic(owned[(owned.IndexOf(current) + 1) % owned.Count]);
		return true;
	}
}
