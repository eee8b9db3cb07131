/*
 * Drives the level-select panel. It shows one level pack at a time in levelGrid, moves between
 * packs, marks the chosen level with the current character's ball sprite, and starts either the
 * game scene or the tutorial. Opening picks the pack from the opening data or the last played
 * stage. RefreshWithIndex then runs Refresh, which animates the old buttons away, builds new ones,
 * handles locked packs and reselects the stored level through SelectAfter. currentlyAnimating
 * blocks clicks until SetButtonsInteractable has been called once per button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SmartLocalization;
using System.Collections.Generic;
using DG.Tweening;

public class LevelSelectGui : MenuPanel
{

	/// <summary>
	/// This is the key in the opening Hashtable whose StageData value names the pack to show.
	/// </summary>
	public const string LevelToSelectData = "levelToSelect";

	public LevelGrid levelGrid;

	public Button previousButton;

	public Button nextButton;

	public Text starsText;

	public Text coinsText;

	public Text coinsText2;

	public Text levelPackNameText;

	public MenuPanel levelpackLockedPopup;
	public MenuPanel comingSoonPopup;

	public BallSpriteAnimation characterSelectionButtonBallSpriteAnimator;

	public Text characterSelectionButtonText;

	/// <summary>
	/// This is the pack holding the selected level. The character sprite moves onto a clicked
	/// button only when that button's pack equals this value, and it is the pack saved as last
	/// played.
	/// </summary>
	public int packWhereSelection;

	public MainMenuGui mainMenu;

	public AudioSource audioSrc;


	private string levelResource;

	private int levelPackNumber;

	private int levelPackToLoadNumber;

	private int levelNumber;

	/// <summary>
	/// Set once the panel starts closing, so a pending Refresh stops after its disappear wait
	/// instead of building buttons.
	/// </summary>
	private bool closing;

	private bool currentlyAnimating;

	/// <summary>
	/// Counts finished button animations and is compared with numOfLevels. Refresh resets
	/// numOfLevels to the number of buttons present at its start.
	/// </summary>
	private int numOfButtonAnimEnd = 0;

	private int numOfLevels = 9;

	private void Awake()
	{
		audioSrc = GetComponent<AudioSource>();
	}
	public override void OnOpened(Hashtable data)
	{
		base.OnOpened(data);

		closing = false;

		StageData stageData = null;
		if (data != null && data.ContainsKey(LevelToSelectData))
		{
			stageData = data[LevelToSelectData] as StageData;
			if (stageData != null)
			{
				levelPackNumber = stageData.levelPackNumber;
			}
		}


		// Parks the sprite under the panel and hides it, so it is detached from any button that is
		// about to be destroyed.
		characterSelectionButtonBallSpriteAnimator.transform.SetParent(transform, false);
		characterSelectionButtonBallSpriteAnimator.gameObject.SetActive(false);

		
		SaveData.LevelId lastPlayedStage = SaveManager.Instance.GetLastPlayedStage();

		packWhereSelection = lastPlayedStage.levelPack;
		levelNumber = lastPlayedStage.levelNumber;

		levelPackNumber = lastPlayedStage.levelPack;
		// A pack named by the opening data is shown and selected instead of the last played one.
		if (stageData != null)
		{
			levelPackNumber = packWhereSelection = stageData.levelPackNumber;
		}

		// A value of -1 means no stage is saved; the first level of pack 0 is then used and saved.
		if (levelPackNumber == -1 || levelNumber == -1)
		{
			levelPackNumber = 0;
			levelNumber = 0;
			SaveManager.Instance.SetLastPlayedStage(levelPackNumber, levelNumber);
		}


		levelResource = Database.Instance.levelPacks[levelPackNumber].levelResources[levelNumber];


		// With onOpen true, the existing buttons are only set to zero scale instead of animating
		// out, and there is no 0.6-second wait.
		RefreshWithIndex(levelPackNumber, true, true);
		
		RefreshStars();
		RefreshCoins();

		RefreshCharacterSelectionButton();
	}

	private IEnumerator SelectAfter()
	{
		// OnLevelButtonClicked ignores calls while currentlyAnimating is set, so this waits until
		// every button animation has ended before reselecting the stored level.
		yield return new WaitWhile(() => { return currentlyAnimating; });

		try
		{
			if (levelResource == null)
			{
				// An out-of-range child index raises a UnityException, which is logged by the
				// catch below instead of ending the game loop.
				levelResource = levelGrid.gridLayout.transform.GetChild(levelNumber).GetComponent<LevelButton>().LevelResource;
			}

			OnLevelButtonClicked(levelResource, levelPackNumber, levelNumber, levelGrid.gridLayout.transform.GetChild(levelNumber));
		}
		catch (UnityException exeption)
		{
			Logger.Log(exeption);
		}

		yield return null;		
	}

	public override void OnWillClose()
	{
		base.OnWillClose();

		closing = true;

		// Every button plays its disappear animation as the panel closes.
		LevelButton[] levelButtons = levelGrid.GetComponentsInChildren<LevelButton>();
		foreach (LevelButton levelButton in levelButtons)
		{
			levelButton.Disappear();
		}
	}

	public void ButtonPreviousLevelPack()
	{
		ChangeLevelPack(-1);
	}

	public void ButtonNextLevelPack()
	{
		ChangeLevelPack(1);
	}

	private void RefreshCharacterSelectionButton()
	{
		CharacterId selectedCharacterId = SaveManager.Instance.GetUsedCharacter();
		if (characterSelectionButtonText != null)
		{
			characterSelectionButtonText.text = LanguageManager.Instance.GetTextValue("Character.Name." + selectedCharacterId.ToString());
		}

		foreach (Database.CharacterEntry cEntry in Database.Instance.GetAllCharacters())
		{
			if (cEntry.id != selectedCharacterId)
				continue;

			characterSelectionButtonBallSpriteAnimator.Initialize(cEntry.character.spriteResourceName);
			StartCoroutine(BlinkSelectionButtonBallCoroutine());
			break;
		}
		
	}

	private IEnumerator BlinkSelectionButtonBallCoroutine()
	{
		yield return null;

		while (true)
		{
			//blink only
			characterSelectionButtonBallSpriteAnimator.Blink();

			yield return new WaitForSeconds(Random.Range(1f, 3f));
		}
	}

	private void ChangeLevelPack(int offset)
	{
		int newLevelPackIndex = levelPackNumber + offset;

		// There is no pack before 0, so the request is ignored.
		if (newLevelPackIndex < 0)
		{
			return;
		}

		// Past the last pack, a coming-soon popup opens instead. levelpackRequirements must hold
		// an entry at that index.
		if (newLevelPackIndex >= Database.Instance.levelPacks.Length)
		{
			Hashtable data = new Hashtable();
			data.Add("stars", ConfigDatabase.Instance.progressConfig.levelpackRequirements[newLevelPackIndex]);
			data.Add("collectedStars", SaveManager.Instance.GetTotalCollectedStars());
			menuSystem.popupLayer.OpenPanel(comingSoonPopup, data);
			return;
		}

		newLevelPackIndex = Mathf.Clamp(newLevelPackIndex, 0, Database.Instance.levelPacks.Length - 1);
		RefreshWithIndex(newLevelPackIndex, false, false);
	}

	public void RefreshSelf()
	{
		RefreshWithIndex(levelPackNumber, false, false);
	}

	public void SetButtonsInteractable()
	{
		// Each call counts one finished button animation. With 9 buttons, the first 8 calls return
		// early. The 9th call re-enables the arrows, hides previous on pack 0 and next on the last
		// pack, resets the count and clears currentlyAnimating.
		numOfButtonAnimEnd++;

		if (numOfButtonAnimEnd < numOfLevels)
			return;
		
		nextButton.interactable = true;
		previousButton.interactable = true;
		previousButton.gameObject.SetActive(levelPackNumber != 0);
		nextButton.gameObject.SetActive(levelPackNumber != Database.Instance.levelPacks.Length -1);

		numOfButtonAnimEnd = 0;
		currentlyAnimating = false;
	}

	private IEnumerator Refresh(int levelPackIndex, bool waitForAnim, bool onOpen)
	{
		LevelButton[] levelButtons = levelGrid.GetComponentsInChildren<LevelButton>();

		// The arrows stay hidden and disabled until SetButtonsInteractable re-enables them.
		nextButton.interactable = false;
		previousButton.interactable = false;
		nextButton.gameObject.SetActive(false);
		previousButton.gameObject.SetActive(false);
		numOfButtonAnimEnd = 0;

		// When switching packs, the old buttons animate out and their count becomes numOfLevels,
		// then the panel waits 0.6 seconds.
		if (!onOpen)
		{
			numOfLevels = 0;
			foreach (LevelButton levelButton in levelButtons)
			{
				numOfLevels++;
				levelButton.Disappear();
			}

			yield return new WaitForSeconds(0.6f);

			if (closing)
				yield break;
		}
		else
		{
			numOfLevels = 0;
			foreach (LevelButton levelButton in levelButtons)
			{
				numOfLevels++;
				levelButton.transform.localScale = Vector3.zero;
			}
			
		}

		yield return null;
		GameObject firstLevelButton = null;

		// Buttons are built only after the tutorial is completed; otherwise the grid stays empty,
		// the pack name is blank and firstLevelButton stays null.
		if (SaveManager.Instance.IsTutorialCompleted())
		{
			firstLevelButton = levelGrid.ShowLevelPack(this, levelPackIndex, Database.Instance.levelPacks[levelPackIndex], waitForAnim);
		}

		// On a pack change, the first new button receives UI focus and becomes the panel's initial
		// selection.
		if (!onOpen)
		{
			EventSystem.current.SetSelectedGameObject(firstLevelButton);

			initiallySelected = new GameObject[] {firstLevelButton};
		}


		if (SaveManager.Instance.IsTutorialCompleted())
		{
			levelPackNameText.text = LanguageManager.Instance.GetTextValue("Stagepack." + (levelPackIndex + 1));
		}
		else
		{
			levelPackNameText.text = string.Empty;
		}

		// A locked pack opens a popup with the required stars, the collected stars and the pack
		// index, and focus moves to the previous arrow. An unlocked pack closes the popup
		// currently open on the popup layer.
		if (!SaveManager.Instance.IsLevelPackUnlocked(levelPackIndex))
		{
			Hashtable data = new Hashtable();
			data.Add("stars", ConfigDatabase.Instance.progressConfig.levelpackRequirements[levelPackIndex]);
			data.Add("collectedStars", SaveManager.Instance.GetTotalCollectedStars());
			data.Add("levelPackNumber", levelPackIndex);

			if (menuSystem != null)
			{
				menuSystem.popupLayer.OpenPanel(levelpackLockedPopup, data);
			}

			EventSystem.current.SetSelectedGameObject(previousButton.gameObject);
		}

		else if (menuSystem != null)
		{
			menuSystem.popupLayer.CloseCurrent();
		}

		if (SaveManager.Instance.IsTutorialCompleted())
		{
			StartCoroutine(SelectAfter());
		}
	}

	private void RefreshWithIndex(int levelPackIndex, bool waitForAnim, bool onOpen)
	{
		// Set before the coroutine starts, so clicks are ignored from this moment until the
		// animations finish.
		currentlyAnimating = true;

		characterSelectionButtonBallSpriteAnimator.transform.SetParent(transform, false);
		characterSelectionButtonBallSpriteAnimator.gameObject.SetActive(false);

		levelPackNumber = levelPackIndex;


		
        StartCoroutine(Refresh(levelPackIndex, waitForAnim, onOpen));
    }

	private void RefreshStars()
	{
		if (starsText != null)
		{
			starsText.text = SaveManager.Instance.GetTotalCollectedStars().ToString();
		}
	}

	public override void RefreshCoins()
	{
		if (coinsText != null)
		{
			coinsText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
		}
		if (coinsText2 != null)
		{
			coinsText2.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
		}
		
	}

	/// <summary>
	/// Closes the current GUI panel, animates the buttons out and covers the screen. After 0.6
	/// seconds it loads the tutorial, if the tutorial is unfinished, or the selected level.
	/// </summary>
	public void LoadSelectedLevel()
	{
		MenuController.Instance.UmengEvent("StartPlay");

		mainMenu.MenuSystem.guiLayer.CurrentlyOpen.Animator.SetBool(Animator.StringToHash("Open"), false);

		OnWillClose();

		if (!SaveManager.Instance.IsTutorialCompleted())
		{
			ScreenTransition.Instance.Cover(0);
			StartCoroutine(LoadTutorialAfter(0.6f));
		}
		else
		{
			ScreenTransition.Instance.Cover(0);
			// An empty selection falls back to the first level of pack 0.
			if (levelResource == null || levelResource == string.Empty)
			{
				levelResource = Database.Instance.levelPacks[0].levelResources[0];
				packWhereSelection = 0;
				levelNumber = 0;
			}

			StartCoroutine(LoadLevelAfter(levelResource, packWhereSelection, levelNumber, 0.6f));
		}
	}

	/// <summary>
	/// Stores the chosen level. The character sprite appears on the clicked button only within
	/// packWhereSelection. The saved last-played stage pairs packWhereSelection with the clicked
	/// level number.
	/// </summary>
	public void OnLevelButtonClicked(string levelResource, int levelPackNumber, int levelNumber, Transform clicked = null)
	{
		if (currentlyAnimating)
			return;

		this.levelResource = levelResource;
		this.levelPackToLoadNumber = levelPackNumber;
		this.levelNumber = levelNumber;

		// check if lastly used level or level that was last selected
		if (packWhereSelection == levelPackNumber)
		{
			characterSelectionButtonBallSpriteAnimator.gameObject.SetActive(true);

			if (clicked != null)
			{
                if (PlatformChecker.PlatformType == PlatformTypes.Mobile_Android)
                {
                    Transform targetRoot = null;
                    // GetComponentsInChildren includes clicked itself, and the last transform
                    // named "Root" in that order wins.
                    foreach (Transform child in clicked.GetComponentsInChildren<Transform>())
                    {
                        if (child.name == "Root")
                        {
                            targetRoot = child;
                        }
                    }

                    if (targetRoot != null)
                        characterSelectionButtonBallSpriteAnimator.transform.SetParent(targetRoot, false);
                    else
                        characterSelectionButtonBallSpriteAnimator.transform.SetParent(clicked, false);
                }
                else
                {
                    characterSelectionButtonBallSpriteAnimator.transform.SetParent(clicked, false);
                }

				// The sprite's Image is enabled here because it may have been disabled elsewhere.
				characterSelectionButtonBallSpriteAnimator.GetComponent<Image>().enabled = true;
			}
		}

		SaveManager.Instance.SetLastPlayedStage(packWhereSelection, levelNumber);
	}


	/// <summary>
	/// Saves the chosen stage as last played and passes it to the game scene under "stageData".
	/// </summary>
	private IEnumerator LoadLevelAfter(string levelResource, int levelPackNumber, int levelNumber, float seconds)
	{
		StageData stageData = new StageData();
        stageData.levelResource = levelResource;
		stageData.levelPackNumber = levelPackNumber;
		stageData.levelNumber = levelNumber;

		SaveManager.Instance.SetLastPlayedStage(levelPackNumber, levelNumber);


		Hashtable levelData = new Hashtable();
		levelData.Add("stageData", stageData);

		// The game scene loads in the background and is switched to only after the wait, so the cover
		// transition can finish.
		SceneLoader.LoadLevel(GameController.GameScene, false, levelData, true);
		yield return new WaitForSeconds(seconds);
		
		SceneLoader.ActivateLevel();
	}

	public void ButtonTutorialClicked()
	{
		ScreenTransition.Instance.Cover(0);
		StartCoroutine(LoadTutorialAfter(ScreenTransition.Instance.transitionTime));
	}

	private IEnumerator LoadTutorialAfter(float seconds)
	{
		// Picks the tutorial section to resume between the configured first and last, from the first
		// again once all are done; its resource name is "tutorial" plus that number.
		int sectionNumber = SaveManager.Instance.GetCurrentTutorialSection(ConfigDatabase.Instance.tutorialConfig.firstTutorial, ConfigDatabase.Instance.tutorialConfig.lastTutorial);
		if (sectionNumber > ConfigDatabase.Instance.tutorialConfig.lastTutorial) sectionNumber = ConfigDatabase.Instance.tutorialConfig.firstTutorial;
		TutorialData tutorialData = new TutorialData();
		tutorialData.levelResource = "tutorial" + sectionNumber;
		tutorialData.sectionNumber = sectionNumber;

		Hashtable levelData = new Hashtable();
		levelData.Add("tutorialData", tutorialData);

		SceneLoader.LoadLevel(GameController.GameScene, levelData);
		yield return new WaitForSeconds(seconds);
		
		SceneLoader.ActivateLevel();
	}

	/// <summary>
	/// Only updates the pack and level fields; it neither rebuilds the grid nor saves anything.
	/// </summary>
	public void SelectLastUnlocked()
	{
		SaveData.LevelId lastUnlocked = SaveManager.Instance.GetLastUnlocked();

		levelPackNumber = lastUnlocked.levelPack;
		packWhereSelection = lastUnlocked.levelPack;
		levelPackToLoadNumber = lastUnlocked.levelPack;
		levelNumber = lastUnlocked.levelNumber;
	}
}
