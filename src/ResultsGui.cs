/*
 * Runs the end-of-run results panel. When the menu system opens it, OnOpened first hides every
 * optional widget, then branches on normal stage, daily challenge or tutorial to set up the next
 * button, progress bars, tips, checkpoint and double-coin buttons, and starts coroutines that
 * count progress and coins upward. Exit handlers cover the screen, close the panel and run a
 * coroutine that tells GameController to restart, advance or return to the menu, then wait for the
 * close animation before activating the level. Fields carry state between openings: nextLevelPack
 * feeds ButtonNextLevel, the static ifPressed gates the checkpoint button, and needToAnimateCoins
 * and needToReanimateCamera change what the next opening does. OnEnable and OnDisable pair the
 * event subscriptions, and an ad path rebinds the restart button and reveals an ad-based revive
 * button after a delay.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// Awake stores the latest instance in the static field, which the reward-video buttons call
/// through. OnOpened passes its Hashtable only to the base class.
/// </summary>
public class ResultsGui : MenuPanel, IAdAccess
{
	public SlotmachineGui slotmachineGui;
	public Button restartButton;
	public Button nextButon;
	public Button moreGamesButton;
	public Button rateButton;
	public Button doubleCoinButton;
	public ProgressBar progressBar;
	public DailyProgressPercent dailyProgress;
	public DailyProgressPercent bestDailyPercentProgress;
	public GameObject newText;
	public GameObject coinProgress;
	public GameObject coinProgressDaily;
	public DailyProgressPercent percentProgress;
	public DailyProgressPercent bestPercentProgress;
	public Text hintText;
	public Text coinsText;
	/// <summary>
	/// Daily-challenge copy of the coin total. Every method here that writes coinsText writes this
	/// one with the same value, so the two always match.
	/// </summary>
	[Header("每日挑战coinText")]
	public Text coinsText2;
	public Text nowCoinsText;
	public Text dubleCoinButtonCoinsText;
	public Image warningToCoinsImage;

	public PackLockedPopup packLockedPopup;
	public ComingSoonPopup comingSoonPopup;
	public NotEnoughCoinsPopup coinPopup;

	public Button videoRewardButton;
	public Image videoRewardButtonIcon;
	public Image videoRewardGrayIcon;
	public Image videoRewardButtonBackground;
	public Text purchaseCost;

	public Image doubleCoinsButtonIcon;
	public Image doubleCoinsGrayIcon;
	public Image doubleCoinsButtonBackground;
	public Subbuttons doubleCoinSubbuttons;

	/// <summary>
	/// Candidate checkpoint buttons. SetupCheckpointButton keeps the last one whose
	/// ConditionalObject is still active after Check.
	/// </summary>
	public CheckpointButtonReferences[] checkpointButtonReferences;

	public CloudSaveIndicator cloudSaveIndicator;

	public Button leaderboardButton;

	public GameObject shield;

	//烟花
	public Firework fireworkPrefab;
	/// <summary>
	/// Each of these is stopped whenever the panel closes or restarts.
	/// </summary>
	public List<Firework> firework;

	private ButtonController videoRewardButtonController;
	/// <summary>
	/// Chooses what OnVideoFinishedResultEvent grants when a video ends. Only a completed video
	/// puts it back to None.
	/// </summary>
	private VideoRewardType videoRewardType = VideoRewardType.None;
	/// <summary>
	/// Kept across openings. If no candidate is active on a later opening, the button chosen
	/// earlier is still used.
	/// </summary>
	private CheckpointButtonReferences checkpointButtonReference;
	/// <summary>
	/// Set by SetupNextButton, but only when the current pack number is not negative; otherwise it
	/// keeps its earlier value.
	/// </summary>
	private bool isThisTheLastLevelOfThePack;
	public List<GameObject> deactivateUponClose = new List<GameObject>();
	/// <summary>
	/// Pack and level the next button leads to. Both are -1 until SetupNextButton runs.
	/// ButtonNextLevel compares the pack with the pack count to choose between the coming-soon
	/// popup and loading.
	/// </summary>
	private int nextLevelPack = -1;
	private int nextLevelNumber = -1;
	/// <summary>
	/// Stays true until the first daily-challenge opening starts CoinAnimation. While it is true,
	/// OnOpened shows totals without this run's coins so the animation can count them up.
	/// </summary>
	private bool needToAnimateCoins = true;
	/// <summary>
	/// Localized label loaded on each opening. UpdatePrices appends the cached price to it.
	/// </summary>
	private string freeCheckpointsString = string.Empty;
	private bool isPricesDownloading = false;
	private Products? pendingPurchase = null;
	public List<GameObject> activeOnWin;
	public List<GameObject> activeOnLose;
	/// <summary>
	/// Set by every close and restart path. CameraSliderBackwards slides the camera up only when
	/// this is set, so the very first opening skips the slide.
	/// </summary>
	private bool needToReanimateCamera;


	[Space(30f)]
	public GameObject ShareButtonIcon;
	public Sprite shareButtonIcon_1;
	public Sprite shareButtonIcon_2;
	public GameObject AndroidContinueImage;
	public GameObject ContinueImage;
	public Sprite continueImage_1;
	public Sprite continueImage_2;
	public GameObject DoubleImage;
	public GameObject VideoIcon;
	public Sprite videoIcon_1;
	public Sprite videoIcon_2;
	public GameObject VideoIconGray;
	public Sprite videoIconGray_1;
	public Sprite videoIconGray_2;
	public GameObject rateButtonIcon;
	public GameObject pointButton;
	/// <summary>
	/// Last ResultsGui whose Awake ran. ButtonDoubleCoins and ButtonCheckpointRewardVideo reach
	/// VideoFiled through it.
	/// </summary>
	public static ResultsGui instance;





	private void Awake()
	{
		instance = this;
	}
	/// <summary>
	/// Badge shown while a discount runs. Start, OnEnable and DoDiscount only ever turn it on;
	/// nothing in this class turns it off.
	/// </summary>
	[Header("Alex setting")]
	public GameObject shopTag;

	// Use this for initialization
	void Start()
	{
		//打折活动搞彩蛋
		if (CheckGameStatus.Instance.Discounting)
		{
			shopTag.SetActive(true);
		}

		//Monetization 2017-12-16 添加广告运营商资源替换逻辑
		if (ChanceAdManager.Instance.IsChina())
		{
			// The region check picks the second sprite set, hides the more-games button and reuses
			// the video icon on the rate button. It also hides the rate button unless adLock
			// equals "1". The else branch picks the first sprite set and hides the double image.
			ShareButtonIcon.gameObject.GetComponent<Image>().sprite = shareButtonIcon_2;
			AndroidContinueImage.gameObject.GetComponent<Image>().sprite = continueImage_2;
			ContinueImage.gameObject.GetComponent<Image>().sprite = continueImage_2;
			VideoIcon.gameObject.GetComponent<Image>().sprite = videoIcon_2;
			VideoIconGray.gameObject.GetComponent<Image>().sprite = videoIconGray_2;
			DoubleImage.SetActive(true);
			moreGamesButton.gameObject.SetActive(false);
			rateButtonIcon.gameObject.GetComponent<Image>().sprite = videoIcon_2;
			if (Plugin_Miririo.adLock != "1")
			{
				rateButton.gameObject.SetActive(false);
			}
		}
		else
		{
			ShareButtonIcon.gameObject.GetComponent<Image>().sprite = shareButtonIcon_1;
			AndroidContinueImage.gameObject.GetComponent<Image>().sprite = continueImage_1;
			ContinueImage.gameObject.GetComponent<Image>().sprite = continueImage_1;
			VideoIcon.gameObject.GetComponent<Image>().sprite = videoIcon_1;
			VideoIconGray.gameObject.GetComponent<Image>().sprite = videoIconGray_1;
			DoubleImage.SetActive(false);
		}
	}
	/// <summary>
	/// Each subscription made here is undone in OnDisable, so handlers do not pile up when the
	/// panel is enabled again.
	/// </summary>
	private void OnEnable()
	{
		Debug.Log("ResultGui  事件绑定----");
		AdInit();
		GamePopupStatus.Instance.OnDiscount += DoDiscount;
		CheckGameStatus.Instance.OnCoinCountChange += RefreshCoins;

		if (CheckGameStatus.Instance.Discounting)
		{
			shopTag.SetActive(true);
		}
		if (GameController.Instance.dailyChallengeData != null)
		{

		}
	}
	private void OnDisable()
	{
		Debug.Log("ResultGui  事件解除绑定----");
		AdQuit();
		GamePopupStatus.Instance.OnDiscount -= DoDiscount;
		CheckGameStatus.Instance.OnCoinCountChange -= RefreshCoins;

		// Destroys the shield offer that CoinAnimation created, so a later daily result starts
		// without a leftover copy.
		if (dailyShieldObj != null)
		{
			Destroy(dailyShieldObj);
			Debug.Log("删除了dailyShieldObj");
		}
	}
	private void OnDestroy()
	{

	}
	/// <summary>
	/// Called through OnCoinCountChange and by AddCoins, and overwrites both totals. A count-up
	/// coroutine that is still running writes over this on its next step.
	/// </summary>
	public override void RefreshCoins()
	{
		coinsText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
		coinsText2.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
	}
	public override void OnOpened(Hashtable data)
	{
		base.OnOpened(data);

		// Runs a few frames later, and slides the camera only if an earlier close set
		// needToReanimateCamera.
		StartCoroutine(CameraSliderBackwards());

		GameGuiController.Instance.SetBackground(false, 0f);
		hintText.text = string.Empty;



		// Example: a saved total of 250 with 20 coins collected this run shows 230 and +20. The
		// daily CoinAnimation then counts up from coinsBeforeThis.
		if (needToAnimateCoins)
		{
			nowCoinsText.text = "+" + GameController.Instance.PlayStats.NumberOfCoinsCollected.ToString();
			coinsText.text = (SaveManager.Instance.GetTotalCollectedCoins() - GameController.Instance.PlayStats.NumberOfCoinsCollected).ToString();
			coinsText2.text = (SaveManager.Instance.GetTotalCollectedCoins() - GameController.Instance.PlayStats.NumberOfCoinsCollected).ToString();
		}
		else
		{
			coinsText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
			coinsText2.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
		}

		freeCheckpointsString = LanguageManager.Instance.GetTextValue("Store.FreeCheckpoint");
		if (purchaseCost != null)
		{
			purchaseCost.text = freeCheckpointsString;
		}

		// Every optional widget is hidden first. The mode branches below turn back on only what
		// applies, so nothing from the previous opening lingers.
		if (doubleCoinButton != null)
		{
			doubleCoinButton.gameObject.SetActive(false);
		}

		if (progressBar != null)
		{
			progressBar.gameObject.SetActive(false);
		}

		if (dailyProgress != null)
		{
			dailyProgress.gameObject.SetActive(false);
		}

		if (percentProgress != null)
		{
			percentProgress.gameObject.SetActive(false);
		}

		if (warningToCoinsImage != null)
		{
			warningToCoinsImage.gameObject.SetActive(false);
		}

		if (leaderboardButton != null)
		{
			leaderboardButton.gameObject.SetActive(false);
		}

		if (shield != null)
		{
			shield.SetActive(false);
		}

		// The price is fetched only while the static cache is empty. UpdatePrices polls that cache
		// every 1.2 seconds until OnWillClose stops all coroutines.
		RequestItemPrices();
		StartCoroutine(UpdatePrices());

		// Runs before the mode branches, so the checkpoint button is set up for every mode.
		SetupCheckpointButton();
		//是否按了Checkpoint按钮
		ifPressed = true;

		if (GameController.Instance.IsNormalStage)
		{
			SetupNextButton();

			int pointsCollected = GameController.Instance.PlayStats.NumberOfPointsCollected;
			if (progressBar != null)
			{
				progressBar.gameObject.SetActive(true);
			}
			if (percentProgress != null)
			{
				percentProgress.gameObject.SetActive(true);
			}
			SetupProgressBar(pointsCollected);

			// The ball's height at the end of the run picks the difficulty lane. ShowTip uses it
			// only when the run failed.
			int currentHeight = GameController.Instance.ballController.ball.GetPosition().height;
			LaneType difficulty = LaneCalculator.GetDifficultyForHeight(currentHeight, ConfigDatabase.Instance.levelConfig);
			ShowTip(GameController.Instance.state == GameState.FinishedSuccess, difficulty, pointsCollected);

			SetupNormalProgress();

			SetupLeaderboardButton();

			// Leftover shields are shown and then consumed by RemoveUnusedShields, about 1.5
			// seconds after it starts.
			if (GameController.Instance.PlayStats.shields > 0)
			{
				StartCoroutine(RemoveUnusedShields(1f, shield));
			}

			nowCoinsText.gameObject.SetActive(false);
			coinProgressDaily.SetActive(false);
		}
		else if (GameController.Instance.IsDailyChallenge)
		{
			coinProgress.gameObject.SetActive(false);
			nextButon.gameObject.SetActive(false);
			dailyProgress.gameObject.SetActive(true);
			SetupDailyProgress();
			ShowDailyTip(GameController.Instance.state == GameState.FinishedSuccess);
			SetupDoubleCoinsButton();
			SetupLeaderboardButton();
		}
		else if (GameController.Instance.IsTutorial)
		{
			// The tutorial shows exactly one of restart or next, depending on whether the section
			// was finished.
			restartButton.gameObject.SetActive(GameController.Instance.state == GameState.FinishedFailed);
			nextButon.gameObject.SetActive(GameController.Instance.state == GameState.FinishedSuccess);
			ShowTutorialTip(GameController.Instance.state == GameState.FinishedSuccess, GameController.Instance.tutorialData.sectionNumber);

			moreGamesButton.gameObject.SetActive(false);
			rateButton.gameObject.SetActive(false);

			coinProgress.SetActive(false);
			coinProgressDaily.SetActive(false);
		}
		// Logged on every daily result opening while the saved total is at least 100, not just the
		// first time.
		if (GameController.Instance.IsDailyChallenge && SaveManager.Instance.GetTotalCollectedCoins() >= 100)
		{
			AnalyticsManager.LogEvent("got100Coins");
		}

		CloudSaveSyncronize();

		// This is an exact float comparison. Only progress of exactly 1 shows the win set; any
		// lower value shows the lose set and hides the more-games and rate buttons.
		if (GameController.Instance.PlayStats.progress == 1)
		{
			activeOnLose.ForEach(b => b.SetActive(false));
			activeOnWin.ForEach(b => b.SetActive(true));

		}
		else
		{
			activeOnWin.ForEach(b => b.SetActive(false));
			activeOnLose.ForEach(b => b.SetActive(true));
			moreGamesButton.gameObject.SetActive(false);
			rateButton.gameObject.SetActive(false);
		}
		// Only the first daily opening animates. Clearing the flag makes any later opening show
		// the full total directly.
		if (GameController.Instance.IsDailyChallenge && needToAnimateCoins)
		{
			StartCoroutine(CoinAnimation(GameController.Instance.PlayStats.NumberOfCoinsCollected, GameController.Instance.PlayStats.coinsBeforeThis));
			needToAnimateCoins = false;
		}

		// Turned back on here because ButtonRestartGame disables it to block double taps.
		restartButton.interactable = true;
		// Runs last, so its rebinding of restartButton's listeners is the one in effect.
		AdCheck();
	}

	public override void OnWillClose()
	{
		base.OnWillClose();

		// Stops UpdatePrices' endless loop, along with any running count-ups, the shield coroutine
		// and the delayed ad check.
		StopAllCoroutines();

		Animator.SetBool("Open", false);
		RiseUp.instance.SlideDown();
		needToReanimateCamera = true;

		for (var i = 0; i < firework.Count; i++)
			firework[i].Stop();

		foreach (var go in deactivateUponClose)
				go.SetActive (false);
		// Hides the ad revive button, so it stays hidden on the next opening until
		// OnAdShowListener runs again.
		AdRelease();
	}
	public GameObject BuyDailyShieldPrefab;
	public Transform BuyDailyShieldAnchor;
	public GameObject dailyShieldObj;
	private void OpenBuyDailyShield()
	{
		// Each call creates a new object and overwrites the field, so OnDisable destroys only the
		// latest one.
		dailyShieldObj = Instantiate(BuyDailyShieldPrefab);
		// SetParent keeps the world position by default. Zeroing the local position afterwards
		// places the object exactly on the anchor.
		dailyShieldObj.transform.SetParent(BuyDailyShieldAnchor);
		dailyShieldObj.transform.localPosition = Vector3.zero;
		Debug.Log("创建了dailyShieldObj");
	}
	// 打折活动弹窗报警
	private void DoDiscount(object sender, System.EventArgs e)
	{
		Debug.Log("ResultsGui 触发打折逻辑");
		// If the arguments are not DiscountEventArgs, the flag and badge still change but the
		// stored rate keeps its old value. The rate is truncated to an int.
		DiscountEventArgs eventArgs = e as DiscountEventArgs;
		CheckGameStatus.Instance.Discounting = true;
		if (eventArgs != null)
		{
			CheckGameStatus.Instance.DiscountRate = (int)(eventArgs.DiscountRate);
		}
		shopTag.SetActive(true);



	}

	private IEnumerator RemoveUnusedShields(float duration, GameObject obj)
	{
		// Passing true lets GetComponentInChildren find the Text while the shield is still
		// inactive.
		shield.GetComponentInChildren<Text>(true).text = GameController.Instance.PlayStats.shields.ToString();
		shield.SetActive(true);

		yield return new WaitForSeconds(0.5f);

		yield return new WaitForSeconds(1f);

		// After 1.5 seconds the controller consumes the shields and the label drops to 0. The
		// object hides after a further duration, so a duration of 1 hides it 2.5 seconds after the
		// start.
		GameController.Instance.onShieldUsed();
		shield.GetComponentInChildren<Text>().text = "0";

		yield return new WaitForSeconds(duration);


		obj.SetActive(false);
	}




	/// <summary>
	/// Static hooks that start out pointing at the static methods below. ProgressBar receives the
	/// star hook, and both coin animations invoke the finished hook. Assigning null to either would
	/// make those invocations throw.
	/// </summary>
	public static Action<int> onLightUpStarsEvent = LightUpStars;
	public static Action<int> onCoinAnimationFinishedEvent = CoinAnimationFinished;
	static void LightUpStars(int value)
	{

	}

	static void CoinAnimationFinished(int value)
	{

	}

	private IEnumerator CoinAnimation(int collected, int all)
	{
		yield return new WaitForSeconds(2f);


		int now = all;
		int rem = collected;

		//如果带了神女，用逻辑运算，把更多的金币给了
		if (SaveManager.Instance.GetUsedCharacter() == CharacterId.GodOfWealth)
		{

			int add = Mathf.CeilToInt(rem * 0.15f);
			Debug.Log("rem" + rem + "add : " + add);
			rem = rem + add;
			SaveManager.Instance.AddCoinsOutsideOfStage(add);
			Debug.Log("newrem : " + rem);
			yield return new WaitForSeconds(.8f);
			nowCoinsText.text = "+" + rem.ToString();
			nowCoinsText.color = Color.yellow;
			yield return new WaitForSeconds(2f);
		}
		int allGot = rem;

		// Invoked with the amount including any bonus, before the count-up starts.
		onCoinAnimationFinishedEvent(allGot);

		// The bound is inclusive. With all 230 and allGot 23 the loop shows 230 through 253, which
		// is 24 steps of 0.02 seconds, while the + label falls from 23 to 0.
		while (now <= allGot + all)
		{
			coinsText.text = now.ToString();
			coinsText2.text = now.ToString();
			nowCoinsText.text = "+" + rem.ToString();

			now++;
			rem--;

			yield return new WaitForSeconds(0.02f);
		}


		yield return new WaitForSeconds(1f);
		// The shield offer opens only after the count-up and a one-second pause. If OnWillClose
		// stops this coroutine earlier, the offer never opens.
		nowCoinsText.gameObject.SetActive(false);


		//打开购买每日清零挑战道具面板
		OpenBuyDailyShield();
	}
	/// <summary>
	/// 双倍领取金币
	/// </summary>
	/// <param name="collected"></param>
	/// <param name="all"></param>
	/// <returns></returns>
	private IEnumerator CoinAnimationFromVideo(int collected, int all)
	{
		yield return new WaitForSeconds(2f);

		// Same inclusive count as CoinAnimation but with no bonus, writing the falling amount onto
		// the double-coin button. With all 230 and collected 20 it steps from 230 to 250.
		onCoinAnimationFinishedEvent(collected);

		int now = all;
		int rem = collected;

		while (now <= collected + all)
		{
			coinsText.text = now.ToString();
			coinsText2.text = now.ToString();
			dubleCoinButtonCoinsText.text = "+" + rem.ToString();

			now++;
			rem--;

			yield return new WaitForSeconds(0.02f);
		}
	}

	private IEnumerator CameraSliderBackwards()
	{
		yield return null;
		yield return null;
		yield return null; // wait one more frame to make sure the camera effects are applyed before getting the camera's position

		// False on the first opening, so the camera slides back up only after some close path has
		// slid it down.
		if (needToReanimateCamera)
			FindObjectOfType<RiseUp>().SlideUp();
	}

	private void CloudSaveSyncronize()
	{

		// With auto sync off, the indicator shows the error state instead of staying idle.
		if (SaveManager.Instance.AutoSync == CloudSaveAutoSync.On)
		{
			cloudSaveIndicator.IndicateProgress();

			SaveManager.Instance.Syncronize((bool success) =>
				{
					// The sync result arrives later. Unity's overloaded null check is true once
					// the indicator is destroyed, so a callback that comes after the panel is gone
					// does nothing.
					if (cloudSaveIndicator == null)
						return;
					if (success)
					{
						cloudSaveIndicator.IndicateSuccess();
					}
					else
					{
						cloudSaveIndicator.IndicateError();
					}
				});
		}
		else
		{
			cloudSaveIndicator.IndicateError();
		}
	}
	/// <summary>
	/// Counts each time the paid checkpoint button is shown, and stops counting once free
	/// checkpoints are granted. InitiatePurchase reports this count with its purchase event.
	/// </summary>
	void IncrementAnalytics()
	{
		if (SaveManager.Instance.IsFreeCheckpointsGranted())
			return;

		int impression = SaveManager.Instance.ExpandSave_Get_Freecheckpoints_Number();

		impression++;

		SaveManager.Instance.ExpandSave_Set_Freecheckpoints_Number(impression);

		AnalyticsManager.LogEvent ("FreeCheckpointsButtonAppeared");
	}

	/// <summary>
	/// Static, so the price survives across panels and openings. While it is null,
	/// RequestItemPrices asks again on every opening.
	/// </summary>
	public static string productPrice = null;

	void RequestItemPrices()
	{
		if (productPrice != null)		
			return;
		
		string[] allIAP = {
			Products.FreeCheckpoints.ToString ()
		};

		// Cleared in the callback whatever the result is.
		isPricesDownloading = true;
		PluginManager.Instance.Microtransactions.RequestProductData(allIAP, (Microtransactions.ProductDataResult productResult) =>
			{
				Logger.Log("StoreGUI: Prices arrived, success: " + productResult.success);
				isPricesDownloading = false;

				if (productResult.success)
				{
					// Only one product is requested, so the loop keeps that product's formatted
					// price. A failed request leaves the cache null, and the next opening retries.
					foreach (var item in productResult.result)
					{
						productPrice = item.FormattedPrice;
					}
				}

				if (pendingPurchase != null)
				{
					Logger.Log("StoreGUI: Pending purchase: " + pendingPurchase.ToString());

					InitiatePurchase(pendingPurchase.Value);
				}
			});
	}

	IEnumerator UpdatePrices()
	{
		if (purchaseCost != null)
		{
			// Never ends by itself; OnWillClose's StopAllCoroutines is what stops it. Until a
			// price arrives, the text stays the bare label set in OnOpened.
			while (true)
			{
				if (productPrice != null)
					purchaseCost.text = freeCheckpointsString + " " + productPrice;
				yield return new WaitForSeconds (1.2f);
			}
		}            
	}







	void SetupCheckpointButton()
	{
		foreach (var item in checkpointButtonReferences)
		{
			// A null entry is skipped, but an entry without a ConditionalObject ends the scan, so
			// later entries are never checked.
			if (item == null)
				continue;

			var conditionalObject = item.GetComponent<ConditionalObject>();

			if (conditionalObject == null)
				break;

			conditionalObject.Check();

			// A later active entry overrides an earlier one, so the last active candidate wins.
			if (conditionalObject.gameObject.activeSelf)
			{
				checkpointButtonReference = item;
			}
		}

		if (checkpointButtonReference != null)
		{
			// Hidden first, and shown again only when a checkpoint exists and the run did not
			// finish successfully.
			checkpointButtonReference.gameObject.SetActive(false);
			if (GameController.Instance.playStatsController.IsCheckpointAvaible() && GameController.Instance.state != GameState.FinishedSuccess)
			{
				IncrementAnalytics();

				checkpointButtonReference.gameObject.SetActive(true);

				// On television the button also takes input focus, so the remote lands on it.
				if (PlatformChecker.PlatformType == PlatformTypes.Television)
				{
					UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(checkpointButtonReference.gameObject);
				}

				if (videoRewardButtonController == null)
				{
					videoRewardButtonController = videoRewardButton.GetComponent<ButtonController>();
				}

				//Monetization Add 2017-12-16 添加根据中国平台的显示不同的判定逻辑
				if (ChanceAdManager.Instance.IsChina())
				{
					if (Plugin_Miririo.adLock == "1")
					{
						videoRewardButtonController.originalInteractable = true;
						videoRewardButton.interactable = true;
						videoRewardButtonIcon.gameObject.SetActive(true);
						videoRewardGrayIcon.gameObject.SetActive(false);
						videoRewardButtonBackground.color = Database.Instance.GetColor(ColorType.ButtonPurple);
					}
					else
					{
						videoRewardButtonController.originalInteractable = false;
						videoRewardButton.interactable = false;
						videoRewardButton.gameObject.SetActive(false);
					}
				}
				else if (AdvertManager.Instance.IsRewardVideoLoaded())
				{
					videoRewardButtonController.originalInteractable = true;
					videoRewardButton.interactable = true;
					videoRewardButtonIcon.gameObject.SetActive(true);
					videoRewardGrayIcon.gameObject.SetActive(false);
					videoRewardButtonBackground.color = Database.Instance.GetColor(ColorType.ButtonPurple);
				}
				else
				{
					videoRewardButtonController.originalInteractable = false;
					videoRewardButton.interactable = false;
					videoRewardButtonIcon.gameObject.SetActive(false);
					videoRewardGrayIcon.gameObject.SetActive(true);
					videoRewardButtonBackground.color = Database.Instance.GetColor(ColorType.ButtonGray);
				}

				int lastCheckpointValue = GameController.Instance.playStatsController.lastCheckpoint.lastCheckpointValue;
				int checkpointCost = ConfigDatabase.Instance.GetCheckpointCostForValue(lastCheckpointValue);

				// A cost of 0, or granted free checkpoints, shows the free badge. Otherwise the
				// configured cost is shown. Example: if the config maps the last checkpoint value
				// to 50, the button reads 50 and ButtonCheckpointPressed charges the same amount.
				if (checkpointCost == 0 || SaveManager.Instance.IsFreeCheckpointsGranted())
				{
					checkpointButtonReference.costObject.SetActive(false);
					checkpointButtonReference.freeObject.SetActive(true);
				}
				else
				{
					checkpointButtonReference.costObject.SetActive(true);
					checkpointButtonReference.freeObject.SetActive(false);

					checkpointButtonReference.checkpointCostText.text = checkpointCost.ToString();
				} 
			}

		}

	}

	void SetupNextButton()
	{
		nextLevelPack = GameController.Instance.stageData.levelPackNumber;
		nextLevelNumber = GameController.Instance.stageData.levelNumber;

		if (nextLevelPack >= 0)
		{
			// Example: in a pack of 10 levels, index 9 is the last, so the target becomes level 0
			// of the next pack. Index 4 simply moves to index 5 in the same pack.
			isThisTheLastLevelOfThePack = nextLevelNumber >= Database.Instance.levelPacks[nextLevelPack].levelResources.Length - 1;
		}

		if (isThisTheLastLevelOfThePack)
		{
			nextLevelPack++;
			nextLevelNumber = 0;
		}
		else
		{
			nextLevelNumber++;
		}

		// The last level of a pack shows the button whenever the next pack exists, even if it is
		// still locked. In the final pack the target pack equals the pack count, so the button
		// shows only if IsLevelUnlcokked returns true for that target.
		if (SaveManager.Instance.IsLevelUnlcokked(nextLevelPack, nextLevelNumber) || (isThisTheLastLevelOfThePack && nextLevelPack < Database.Instance.levelPacks.Length))
		{
			nextButon.gameObject.SetActive(true);
			// Shown here on the adLock condition, but the win/lose step later in OnOpened hides it
			// again on a loss.
			if (Plugin_Miririo.adLock == "1")
			{
				rateButton.gameObject.SetActive(true);
			}
		}
		else
		{
			nextButon.gameObject.SetActive(false);
		}
	}

	void SetupLeaderboardButton()
	{
		// Only ever shows the button. OnOpened has already hidden it, so a signed-out player sees
		// none.
		if (leaderboardButton != null && PluginManager.Instance.GamePlatform.IsSignedIn())
		{
			leaderboardButton.gameObject.SetActive(true);
		}
	}

	void SetupDoubleCoinsButton()
	{
		if (doubleCoinButton == null)
			return;

		// Once a video has doubled this run's coins the flag stays set, so reopening the panel
		// never offers doubling again.
		if (!GameController.Instance.PlayStats.dailyCoinsDoubled)
		{
			int numberOfCoinsCollected = GameController.Instance.PlayStats.NumberOfCoinsCollected;

			if (GameController.Instance.IsDailyChallenge && numberOfCoinsCollected > 0)
			{

				//Monetization 2017-12-16 添加广告运营商资源替换逻辑
				if (ChanceAdManager.Instance.IsChina())
				{
					if (Plugin_Miririo.adLock == "1")
					{
						doubleCoinButton.interactable = true;
						doubleCoinButton.gameObject.SetActive(true);
					}



					if (doubleCoinSubbuttons != null)
					{
						doubleCoinSubbuttons.Reset();

						doubleCoinSubbuttons.Open();
					}

					if (dubleCoinButtonCoinsText != null)
						dubleCoinButtonCoinsText.text = "+" + numberOfCoinsCollected;

					if (doubleCoinsGrayIcon != null)
					{
						doubleCoinsButtonIcon.enabled = true;
						doubleCoinsGrayIcon.enabled = false;
						doubleCoinsButtonBackground.color = Database.Instance.GetColor(ColorType.ButtonGreen);
					}
				}
				else if (AdvertManager.Instance.IsRewardVideoLoaded())
				{
					doubleCoinButton.interactable = true;
					doubleCoinButton.gameObject.SetActive(true);

					if (doubleCoinSubbuttons != null)
					{
						doubleCoinSubbuttons.Reset();

						doubleCoinSubbuttons.Open();
					}

					if (dubleCoinButtonCoinsText != null)
						dubleCoinButtonCoinsText.text = "+" + numberOfCoinsCollected;

					if (doubleCoinsGrayIcon != null)
					{
						doubleCoinsButtonIcon.enabled = true;
						doubleCoinsGrayIcon.enabled = false;
						doubleCoinsButtonBackground.color = Database.Instance.GetColor(ColorType.ButtonGreen);
					}
				}
			}

		}
	}

	void SetupDailyProgress()
	{
		// The save stores a whole percentage, so 73 becomes 0.73.
		float bestPercentage = SaveManager.Instance.GetDailyChallengePercentage() / 100f;
		float currentPercentage = Mathf.RoundToInt(GameController.Instance.PlayStats.progress * 100f) / 100f;

		bestDailyPercentProgress.SetProgress(bestPercentage);

		newText.SetActive(false);

		// A finished challenge is drawn as full, whatever progress was recorded.
		if (GameController.Instance.state == GameState.FinishedSuccess)
		{
			dailyProgress.SetProgress(1f);
		}
		else
		{
			dailyProgress.SetProgress(GameController.Instance.PlayStats.progress);
		}
	}

	void SetupNormalProgress()
	{
		percentProgress.SetProgress(GameController.Instance.PlayStats.progress);
		// The value is rounded, so progress 0.996 gives 100 and turns green, while 0.994 gives 99
		// and stays red.
		int p = Mathf.RoundToInt(GameController.Instance.PlayStats.progress * 100f);
		percentProgress.SetColor(p == 100 ? Color.green : Color.red);

		int levelPack = GameController.Instance.stageData.levelPackNumber;
		int levelNumber = GameController.Instance.stageData.levelNumber;



		bestPercentProgress.SetProgress(SaveManager.Instance.GetBestPercentage(levelPack, levelNumber));




	}

	void SetupProgressBar(int pointsCollected)
	{
		if (progressBar == null)
			return;

		// Each star index gets its threshold set against TotalPoints before the bar is given the
		// static star hook and the roll-up starts.
		progressBar.SetStarValue(0, ConfigDatabase.Instance.pointsConfig.easyPoints, ConfigDatabase.Instance.pointsConfig.TotalPoints);
		progressBar.SetStarValue(1, ConfigDatabase.Instance.pointsConfig.mediumPoints, ConfigDatabase.Instance.pointsConfig.TotalPoints);
		progressBar.SetStarValue(2, ConfigDatabase.Instance.pointsConfig.hardPoints, ConfigDatabase.Instance.pointsConfig.TotalPoints);

		progressBar.onLightUpStarsEvent = onLightUpStarsEvent;

		StartCoroutine(RollUpProgressBar(pointsCollected));
	}

	private IEnumerator RollUpProgressBar(int pointsCollected)
	{
		int totalPoints = ConfigDatabase.Instance.pointsConfig.TotalPoints;
		int currentProgress = 0;
		// The loop is inclusive. 50 points gives 51 updates from 0 to 50, about 2.04 seconds; 0
		// points gives a single update.
		while (currentProgress <= pointsCollected)
		{
			yield return new WaitForSeconds(.04f);
			progressBar.SetTotalPointsProgresss(currentProgress, totalPoints, GameController.Instance.state == GameState.FinishedSuccess);
			currentProgress++;
		}
	}

	void ShowDailyTip(bool success)
	{
		if (success)
		{
			// Integer Random.Range excludes its upper bound, so adding 1 picks a suffix from 1 to
			// number; with number 3 the key ends in .1, .2 or .3. On television, a .TV variant
			// replaces the key when the language has it. ShowTip builds its keys the same way.
			string key = ConfigDatabase.Instance.tipsConfig.dailyFinished.key + "." + UnityEngine.Random.Range(1, ConfigDatabase.Instance.tipsConfig.dailyFinished.number + 1);
			if (PlatformChecker.PlatformType == PlatformTypes.Television &&
				LanguageManager.Instance.HasKey(key + ".TV"))
			{
				key = key + ".TV";
			}
			hintText.text = LanguageManager.Instance.GetTextValue(key);
		}
		else
		{
			string key = ConfigDatabase.Instance.tipsConfig.diedOnDaily.key + "." + UnityEngine.Random.Range(1, ConfigDatabase.Instance.tipsConfig.diedOnDaily.number + 1);
			if (PlatformChecker.PlatformType == PlatformTypes.Television &&
				LanguageManager.Instance.HasKey(key + ".TV"))
			{
				key = key + ".TV";
			}
			hintText.text = LanguageManager.Instance.GetTextValue(key);
		}
	}

	void ShowTutorialTip(bool success, int section)
	{
		if (success)
		{
			// The key is fixed per section with no random suffix; section 2 gives
			// Tutorial.Tip.Finished.2.
			string key = "Tutorial.Tip.Finished." + section;
			if (PlatformChecker.PlatformType == PlatformTypes.Television &&
				LanguageManager.Instance.HasKey(key + ".TV"))
			{
				key = key + ".TV";
			}
			hintText.text = LanguageManager.Instance.GetTextValue(key);
		}
		else
		{
			string key = "Tutorial.Tip.Died." + section;
			if (PlatformChecker.PlatformType == PlatformTypes.Television &&
				LanguageManager.Instance.HasKey(key + ".TV"))
			{
				key = key + ".TV";
			}
			hintText.text = LanguageManager.Instance.GetTextValue(key);
		}
	}

	void ShowTip(bool success, LaneType difficulty, int points)
	{
		if (success)
		{
			// A finish below the first star threshold gets the fixed no-star text. Any other
			// finish gets a random finished tip.
			if (points >= ConfigDatabase.Instance.pointsConfig.easyPoints)
			{
				string key = ConfigDatabase.Instance.tipsConfig.stageFinished.key + "." + UnityEngine.Random.Range(1, ConfigDatabase.Instance.tipsConfig.stageFinished.number + 1);
				if (PlatformChecker.PlatformType == PlatformTypes.Television &&
					LanguageManager.Instance.HasKey(key + ".TV"))
				{
					key = key + ".TV";
				}
				hintText.text = LanguageManager.Instance.GetTextValue(key);
			}
			else
			{
				hintText.text = LanguageManager.Instance.GetTextValue("Tip.StageFinished.WithoutStar");
			}

		}
		else
		{
			// A failed run uses the hard-lane pool only when the ball ended on a hard lane.
			// Difficulty is ignored on success.
			if (difficulty == LaneType.Hard)
			{
				string key = ConfigDatabase.Instance.tipsConfig.diedOnHard.key + "." + UnityEngine.Random.Range(1, ConfigDatabase.Instance.tipsConfig.diedOnHard.number + 1);
				if (PlatformChecker.PlatformType == PlatformTypes.Television &&
					LanguageManager.Instance.HasKey(key + ".TV"))
				{
					key = key + ".TV";
				}
				hintText.text = LanguageManager.Instance.GetTextValue(key);
			}
			else
			{
				string key = ConfigDatabase.Instance.tipsConfig.diedElsewhere.key + "." + UnityEngine.Random.Range(1, ConfigDatabase.Instance.tipsConfig.diedElsewhere.number + 1);
				if (PlatformChecker.PlatformType == PlatformTypes.Television &&
					LanguageManager.Instance.HasKey(key + ".TV"))
				{
					key = key + ".TV";
				}
				hintText.text = LanguageManager.Instance.GetTextValue(key);
			}
		}
	}

	private IEnumerator RestartGameAfter(float seconds, bool fromCheckpoint)
	{
		// Repeats OnWillClose's steps except StopAllCoroutines and AdRelease. Calling
		// StopAllCoroutines here would also end this coroutine.
		Animator.SetBool("Open", false);
		RiseUp.instance.SlideDown();
		needToReanimateCamera = true;

        for (var i = 0; i < firework.Count; i++)
			firework [i].Stop();

		foreach (var go in deactivateUponClose)
					go.SetActive (false);
		

		GameController.Instance.RestartGame(fromCheckpoint);

		// First waits out any state already past its end, then waits until the close animation
		// passes normalizedTime 1. This way the level is activated only after the panel has
		// animated away.
		while (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
		{
			yield return null;
		}

		while (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f)
		{
			yield return null;
		}

		// Retried every frame until the loader reports activation. NextLevelAfter and the menu
		// path call it once and ignore the result.
		while (!SceneLoader.ActivateLevel())
		{
			yield return null;
		}

	}

	private IEnumerator NextLevelAfter(float seconds)
	{
		// Callers cover the screen and call OnWillClose before starting this, because unlike
		// RestartGameAfter it does not close the panel itself.
		GameController.Instance.NextLevel();

		while (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
		{
			yield return null;
		}

		while (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f)
		{
			yield return null;
		}

		SceneLoader.ActivateLevel();

	}

	private IEnumerator ButtonReturnToMainMenuAfter(float seconds)
	{

		// Uses the same two-stage animator wait as NextLevelAfter. ButtonReturnToMainMenu closes
		// the panel before starting it.
		GameController.Instance.ReturnToMainMenu(false);

		while (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
		{
			yield return null;
		}

		while (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1f)
		{
			yield return null;
		}

		SceneLoader.ActivateLevel();


	}
	private IEnumerator ButtonShopAfter(float seconds)
	{
		yield return new WaitForSeconds(seconds);

		GameController.Instance.ReturnToMainMenu(true);
	}

	private void AnimateClose()
	{
		Animator.SetBool(Animator.StringToHash("Open"), false);
	}

	enum VideoRewardType
	{
		None,
		DoubleCoin,
		Checkpoint
	}

	void OnVideoFinishedResultEvent(AdvertManager.VideoFinishedResult res, int amount)
	{
		// Requests the next reward video before handling this one, whatever the result.
		AdvertManager.Instance.LoadRewardVideo(null);

		Logger.Log("Double coins finish " + videoRewardType + " " + res);
		if (res == AdvertManager.VideoFinishedResult.Completed)
		{
			switch (videoRewardType)
			{
				// None returns at once, skipping the log and the reset below.
				case VideoRewardType.None:
					return;

				case VideoRewardType.Checkpoint:
					ScreenTransition.Instance.Cover(0);
					StartCoroutine(RestartGameAfter(ScreenTransition.Instance.transitionTime, true));
					break;

				case VideoRewardType.DoubleCoin:
					// Grants the run's coins a second time. With 20 collected and a total of 250,
					// the save rises to 270 and the display counts from 250 to 270.
					int numberOfCoinsCollected = GameController.Instance.PlayStats.NumberOfCoinsCollected;
					int totalCoins = SaveManager.Instance.GetTotalCollectedCoins();
					StartCoroutine(AnimateCoins(1f, totalCoins, totalCoins + numberOfCoinsCollected));
					SaveManager.Instance.AddCoinsOutsideOfStage(numberOfCoinsCollected);

					doubleCoinButton.interactable = false;
					if (doubleCoinsGrayIcon != null && !ChanceAdManager.Instance.IsChina())
					{
						doubleCoinsButtonIcon.enabled = false;
						doubleCoinsGrayIcon.enabled = true;
						doubleCoinsButtonBackground.color = Database.Instance.GetColor(ColorType.ButtonGray);
					}


					// Set so that SetupDoubleCoinsButton never offers doubling again for this run.
					GameController.Instance.PlayStats.dailyCoinsDoubled = true;
					//添加 需要买入数据逻辑
					if (ChanceAdManager.Instance.IsChina())
					{
						doubleCoinButton.gameObject.SetActive(false);
						MenuSystem.GetCoins(GameController.Instance.PlayStats.NumberOfCoinsCollected);
					}

					StartCoroutine(CoinAnimationFromVideo(numberOfCoinsCollected, totalCoins));
					doubleCoinButton.interactable = false;
					Dictionary<string, string> parameters = new Dictionary<string, string>();
					parameters.Add("coins", GameController.Instance.PlayStats.NumberOfCoinsCollected.ToString());
					parameters.Add("totalCoins", AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10).ToString());
					AnalyticsManager.LogEvent("DoubleCoinSuccess", parameters);
					PluginManager.Instance.Analytics.IncrementEvent(GooglePlayEvents.DoubleCoinSucceeded.ToString(), numberOfCoinsCollected);


					CloudSaveSyncronize();
					break;
			}

			Logger.Log("FyberAdProvider OnVideoFinishedResultEvent: Completed, videoRewardType: " + videoRewardType);
			// Only completed videos reset the type; a dismissed video leaves it unchanged.
			videoRewardType = VideoRewardType.None;
		}
		else
		{
			ButtonController.onClickEvent.Invoke(false);
			//判断视频未获得时进行的操作
			switch (videoRewardType)
			{
				case VideoRewardType.None:
					return;

				case VideoRewardType.Checkpoint:
					// In this region a failed checkpoint video also leaves for the main menu.
					if (ChanceAdManager.Instance.IsChina())
						ButtonReturnToMainMenu();
					AnalyticsManager.LogEvent("CheckpointVideoFailed");
					break;

				case VideoRewardType.DoubleCoin:
					Dictionary<string, string> parameters = new Dictionary<string, string>();
					parameters.Add("coins", GameController.Instance.PlayStats.NumberOfCoinsCollected.ToString());
					parameters.Add("totalCoins", AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10).ToString());
					AnalyticsManager.LogEvent("DoubleCoinFailed", parameters);
					break;
			}

			Logger.Log("FyberAdProvider OnVideoFinishedResultEvent: Dismissed, videoRewardType: " + videoRewardType);
		}

	}

	IEnumerator AnimateCoins(float animTime, int coin, int maxCoin)
	{
		yield break;
	}


	#region COIN 重写的方法和函数

	private static void SendShare(int starCount, string stageNumberShare, int percentage)
	{
		string caption = string.Empty;

		if (GameController.Instance.state == GameState.FinishedSuccess)
		{
			// A success caption formats the stage label alone. A failed caption takes the
			// percentage first and then the label.
			caption = string.Format(LanguageManager.Instance.GetTextValue("Share.Caption.Success"), stageNumberShare);
		}
		else
		{
			caption = string.Format(LanguageManager.Instance.GetTextValue("Share.Caption.Failed"), percentage, stageNumberShare);
		}
	}

	private static void SendAnalytics(string tries, string stageNumber, int percentage)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// A tutorial's tries are the text "tutorial", sent as it is.
		int triesNumber;
		// An empty tries string, as when no mode matched, also fails to parse and is sent as it
		// is.
		parameters.Add("tries", int.TryParse(tries, out triesNumber) ? AnalyticsManager.RoundDown(triesNumber, 10).ToString() : tries);
		parameters.Add("percent", AnalyticsManager.RoundDown(percentage, 10).ToString());

		AnalyticsManager.LogEvent("sharePressed", parameters);
	}

	void InitiatePurchase(Products product)
	{
		WaitingBlocker.Instance.ShowWaitingBlocker();
		PluginManager.Instance.Microtransactions.BuyProduct(product.ToString(), false, (Microtransactions.BuyProductResult buyResult) =>
			{
				WaitingBlocker.Instance.HideWaitingBlocker();
					
				// Grants free checkpoints and the bonus flag, then reruns SetupCheckpointButton so
				// the button switches to the free badge.
				SaveManager.Instance.SetFreeCheckpoints(true);
				SaveManager.Instance.SetBonusRemoveAdsGiven(true);
				SetupCheckpointButton();

				string text = LanguageManager.Instance.GetTextValue("Popup.Purchase.Success");
				string button = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");

				MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info, text, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { button }, (int index) =>
					{
						MenuSystem.popupLayer.CloseCurrent();
					});

				// Reports the impression count kept by IncrementAnalytics alongside the purchase.
				int impression = AnalyticsManager.RoundDown(SaveManager.Instance.ExpandSave_Get_Freecheckpoints_Number(), 10);
				AnalyticsManager.LogEvent("FreeCheckpointsBought", "afterImpressions", impression.ToString());
				AnalyticsManager.LogEvent("InAppSucceeded", "product", product.ToString());
			});
	}
	#endregion

	#region COIN 重写确定的函数

	public void ButtonRestartGame()
	{
		// Stays disabled until the next OnOpened, which blocks repeated taps.
		restartButton.interactable = false;

		Debug.Log("<color=#00ced1>Restart</color>");


		ScreenTransition.Instance.Cover(0);
		// Passing false restarts from the beginning rather than from the checkpoint.
		StartCoroutine(RestartGameAfter(0.9f, false));
	}

	public void ButtonNextLevel()
	{
		if (GameController.Instance.IsNormalStage)
		{
			// The pack number reaches the pack count only after the last level of the last pack.
			// That case shows the coming-soon popup and keeps this panel open.
			if (nextLevelPack >= Database.Instance.levelPacks.Length)
			{
				var data = new Hashtable();
				menuSystem.popupLayer.OpenPanel(comingSoonPopup, data, 0f);
				return;
			}
			else
			{
				ScreenTransition.Instance.Cover(0);
				OnWillClose();
				StartCoroutine(NextLevelAfter(ScreenTransition.Instance.transitionTime));
			}
		}
		else if (GameController.Instance.IsDailyChallenge){
			// A daily challenge has no next level, so this button replays it.
			ButtonRestartGame();
		}
		else
		{
			// The tutorial path loads the next section without the pack check.
			ScreenTransition.Instance.Cover(0);
			OnWillClose();
			StartCoroutine(NextLevelAfter(ScreenTransition.Instance.transitionTime));
		}
	}

	public void ButtonReturnToMainMenu()
	{
		ScreenTransition.Instance.Cover(0);
		OnWillClose();
		StartCoroutine(ButtonReturnToMainMenuAfter(ScreenTransition.Instance.transitionTime));
	}

	public void ButtonShopPressed()
	{
		OnWillClose();
	}

	public void ButtonSlotMachine()
	{
		var data = new Hashtable(1);
		// Opens on the gui layer over this panel and dims the background to 0.3, leaving the
		// results open.
		MenuSystem.guiLayer.OpenPanel(slotmachineGui, data, 0f);
		GameGuiController.Instance.SetBackground(true, 0.3f);

		var parameters = new Dictionary<string, string>();
		parameters.Add("location", "results");
		AnalyticsManager.LogEvent ("slotmachinePressed", parameters);
	}

	public void ButtonDoubleCoins()
	{
		switch (Application.internetReachability)
		{
			case NetworkReachability.NotReachable:                           //For no internet access
                instance.VideoFiled();
                break;
		}
	}

	/// <summary>
	/// Repeats the DoubleCoin branch of OnVideoFinishedResultEvent step for step, so a change to
	/// one has to be mirrored in the other.
	/// </summary>
	public void DoubleAdSuccess()
	{
		int numberOfCoinsCollected = GameController.Instance.PlayStats.NumberOfCoinsCollected;
		int totalCoins = SaveManager.Instance.GetTotalCollectedCoins();
		StartCoroutine(AnimateCoins(1f, totalCoins, totalCoins + numberOfCoinsCollected));
		SaveManager.Instance.AddCoinsOutsideOfStage(numberOfCoinsCollected);

		doubleCoinButton.interactable = false;
		if (doubleCoinsGrayIcon != null && !ChanceAdManager.Instance.IsChina())
		{
			doubleCoinsButtonIcon.enabled = false;
			doubleCoinsGrayIcon.enabled = true;
			doubleCoinsButtonBackground.color = Database.Instance.GetColor(ColorType.ButtonGray);
		}
		GameController.Instance.PlayStats.dailyCoinsDoubled = true;

		//添加 需要买入数据逻辑
		if (ChanceAdManager.Instance.IsChina())
		{
			doubleCoinButton.gameObject.SetActive(false);
			MenuSystem.GetCoins(GameController.Instance.PlayStats.NumberOfCoinsCollected);
		}

		StartCoroutine(CoinAnimationFromVideo(numberOfCoinsCollected, totalCoins));
		doubleCoinButton.interactable = false;
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("coins", GameController.Instance.PlayStats.NumberOfCoinsCollected.ToString());
		parameters.Add("totalCoins", AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10).ToString());
		AnalyticsManager.LogEvent("DoubleCoinSuccess", parameters);
		PluginManager.Instance.Analytics.IncrementEvent(GooglePlayEvents.DoubleCoinSucceeded.ToString(), numberOfCoinsCollected);
		CloudSaveSyncronize();
	}

	public void ButtonCheckpointRewardVideo()
	{
		switch (Application.internetReachability)
		{
			case NetworkReachability.NotReachable:                           //For no internet access
				instance.VideoFiled();
				break;

		}

	}

	public void GoOn()
	{
		// Restarts from the last checkpoint without checking or charging coins.
		ScreenTransition.Instance.Cover(0);
		StartCoroutine(RestartGameAfter(ScreenTransition.Instance.transitionTime, true));
	}

	public void VideoFiled()
	{
		MenuSystem.LoadAdFailed();

	}

	public void NoAd()
	{
		MenuSystem.WaitLoadAd();
	}

	public void ButtonFacebookPressed()
	{
		int starCount = 0;

		// The thresholds are checked in order and each later pass overwrites the count. With
		// thresholds 10, 20 and 30, 25 points gives 2 stars, and 30 or more gives 3.
		if (ConfigDatabase.Instance.pointsConfig.easyPoints <= GameController.Instance.PlayStats.NumberOfPointsCollected)
		{
			starCount = 1;
		}

		if (ConfigDatabase.Instance.pointsConfig.mediumPoints <= GameController.Instance.PlayStats.NumberOfPointsCollected)
		{
			starCount = 2;
		}

		if (ConfigDatabase.Instance.pointsConfig.hardPoints <= GameController.Instance.PlayStats.NumberOfPointsCollected)
		{
			starCount = 3;
		}

		string tries = string.Empty;
		string stageNumber = string.Empty;
		string stageNumberShare = string.Empty;

		if (GameController.Instance.IsNormalStage)
		{
			int levelPack = GameController.Instance.stageData.levelPackNumber;
			// Gives a 1-based overall stage number: pack 2 with stagesInPack 25 and level index 4
			// gives 2 × 25 + 4 + 1 = 55.
			stageNumber = (levelPack * ConfigDatabase.Instance.stagesInPack + GameController.Instance.stageData.levelNumber + 1).ToString();
			stageNumberShare = string.Format(LanguageManager.Instance.GetTextValue("StageInfo.Stage"), stageNumber);
			tries = AnalyticsManager.RoundDown(SaveManager.Instance.GetLevelProgress(levelPack, GameController.Instance.stageData.levelNumber).tries, 10).ToString();
		}
		else if (GameController.Instance.IsDailyChallenge)
		{
			stageNumber = "dailyChallenge";
			stageNumberShare = LanguageManager.Instance.GetTextValue("StageInfo.DailyChallenge");
			tries = AnalyticsManager.RoundDown(SaveManager.Instance.GetDailyChallengeProgress().tries, 10).ToString();
		}
		else if (GameController.Instance.IsTutorial)
		{
			stageNumber = GameController.Instance.tutorialData.sectionNumber.ToString();
			tries = "tutorial";
		}

		// Whole percent for the caption and the analytics, so progress 0.456 becomes 46.
		int percentage = Mathf.RoundToInt(GameController.Instance.PlayStats.progress * 100f);

		// The blocker stays up until the connection check answers, and both outcomes hide it
		// first.
		WaitingBlocker.Instance.ShowWaitingBlocker();
		InternetChecker.Instance.IsConnected((bool connected) =>
			{
				WaitingBlocker.Instance.HideWaitingBlocker();

                if (connected)
                {
                    MenuController.Instance.UmengEvent("Share");
                    //分享出去
                    if (ChanceAdManager.Instance.IsChina())
                    {
                        ShareInstance.sic.ReadlyShare();
                    }
                    else
                    {
                        SendShare(starCount, stageNumberShare, percentage);
                        SendAnalytics(tries, stageNumber, percentage);
                    }

                }
                else
                {	
					MenuSystem.ShowNoConnectionDialog();
					AnalyticsManager.LogEvent("NoInternetConnection");
				}
			});
	}

	public void ButtonLeaderboardPressed()
	{
		WaitingBlocker.Instance.ShowWaitingBlocker();
		// The leaderboard opens only after the connection check succeeds; otherwise the
		// no-connection dialog is shown.
		InternetChecker.Instance.IsConnected((bool connected) =>
			{
				WaitingBlocker.Instance.HideWaitingBlocker();

				if (connected)
				{
					PluginManager.Instance.GamePlatform.ShowAllLeaderboards(LeaderboardData.TimeScope.AllTime);


				}
				else
				{
					MenuSystem.ShowNoConnectionDialog();
					AnalyticsManager.LogEvent("NoInternetConnection");
				}
			});
	}

	public void ButtonRatePressed()
	{
		WaitingBlocker.Instance.ShowWaitingBlocker();
		InternetChecker.Instance.IsConnected((bool connected) =>
			{
				WaitingBlocker.Instance.HideWaitingBlocker();

				if (connected)
				{
					MenuSystem.ShowRateItDialog();
					AnalyticsManager.LogEvent("RatePressed");
				}
				else
				{
					MenuSystem.ShowNoConnectionDialog();
					AnalyticsManager.LogEvent("NoInternetConnection");
				}
			});
	}

	//是否按过一次checkpoint
	public static bool ifPressed;
	// Checkpoint按钮绑定这个函数
	public void ButtonCheckpointPressed()
	{
		// Static gate, reopened by each OnOpened. The first press clears it, so a second tap
		// during the transition does nothing.
		if (ifPressed)
		{
			Debug.Log("ButtonCheckpointPressed");
			ifPressed = false;
			
			int lastCheckpointValue = GameController.Instance.playStatsController.lastCheckpoint.lastCheckpointValue;
			int totalCoins = SaveManager.Instance.GetTotalCollectedCoins();
			int checkpointCost = ConfigDatabase.Instance.GetCheckpointCostForValue(lastCheckpointValue);

			// Granted free checkpoints restart from the checkpoint without checking or charging
			// coins.
			if (SaveManager.Instance.IsFreeCheckpointsGranted())
			{
				ScreenTransition.Instance.Cover(0);
				StartCoroutine(RestartGameAfter(ScreenTransition.Instance.transitionTime, true));
			}
			else if (totalCoins >= checkpointCost)
			{
				// Coins are deducted before the transition starts. Having exactly the cost in
				// coins is enough.
				SaveManager.Instance.ReduceCoins(checkpointCost);

				ScreenTransition.Instance.Cover(0);
				StartCoroutine(RestartGameAfter(ScreenTransition.Instance.transitionTime, true));

				PluginManager.Instance.Analytics.IncrementEvent (GooglePlayEvents.CheckpointUsed.ToString (), checkpointCost);

				Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_useCoin_bringBack.ToString(), "使用金币复活的人数", "无");
			}
			else
			{
				// Not paid, so the button works again once coins are bought.
				ifPressed = true;
				// Shortfall passed to the coin popup; with 30 coins and a cost of 50 it is 20.
				int difference = Mathf.Abs(totalCoins - checkpointCost);

				Hashtable data = new Hashtable();
				data.Add("difference", difference);
				data.Add("EnableBackground", true);
				MenuSystem.popupLayer.OpenPanel(coinPopup, data);

				Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_leakCoin_bringBack.ToString(), "金币不足点击金币复活的人数", "无");
			}

		}
	}
	public void GrantFreeCheckpoints_before()
	{
		//Welcome_3.0   运营商计费
		Plugin_Miririo.Instance.Buy("FreeCheckpoints_1");
		Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_finish_bringBack.ToString(), "结算页面点击无限复活的人数", "无");
	}
	public void ButtonPurchaseCheckpointPressed()
	{
		WaitingBlocker.Instance.ShowWaitingBlocker();
		InitiatePurchase(Products.FreeCheckpoints);

	}
	public void showAd()
	{

	}
	public void AddCoins(int amount)
	{
		// Saves the coins and refreshes both totals. The message text takes the amount as its
		// format argument, and its single button closes the popup.
		SaveManager.Instance.AddCoinsOutsideOfStage(amount);
		RefreshCoins();

		string text = string.Format(LanguageManager.Instance.GetTextValue("Store.Popup.CoinsBought.Message"), amount);
		string button = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");

		MenuSystem.ShowPopupMessage(MessagePopup.IconType.Coins, text, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { button }, (int index) =>
			{
				MenuSystem.popupLayer.CloseCurrent();
			});

	}
	#endregion

	[Header("广告相关")]
	public Button checkCoinBtn;
	/// <summary>
	/// AdCheck shows checkCoinBtn only when ads are off. adCheckCoinBtn always starts hidden, and
	/// only OnAdShowListener reveals it.
	/// </summary>
	public Button adCheckCoinBtn;
	/// <summary>
	/// 广告检查
	/// </summary>
	public void AdCheck()
	{
		UnityEngine.Debug.Log("<color=#00ced1>AdCheck: " + GameManager.Instance.isAccessAd + "</color>");
		// Both branches rebind restartButton from scratch. RemoveAllListeners clears only
		// listeners added by code, not ones set in the Inspector.
		if (GameManager.Instance.isAccessAd)
		{
			///广告相关，加载视频广告
			UnityEngine.Debug.Log("<color=#00ced1>AdCheck: LoadVideoAd</color>");
			ADMgr.Instance.LoadVideoAd();

			checkCoinBtn.gameObject.SetActive(false);
			adCheckCoinBtn.gameObject.SetActive(false);

			restartButton.onClick.RemoveAllListeners();
			// Integer Random.Range(0, 100) returns 0 to 99, so values 0 to 14 send about 15% of
			// restarts through the ad handler.
			if (UnityEngine.Random.Range(0, 100) < 15)
			{
				restartButton.onClick.AddListener(ButtonRestartGameAd_onClick);
				UnityEngine.Debug.Log("  ########Bind  ButtonRestartGameAd_onClick");
			}
			else
			{
				restartButton.onClick.AddListener(ButtonRestartGame);
				UnityEngine.Debug.Log("  ########Bind  ButtonRestartGame");
			}


			// Calls OnViewShow after 5 seconds. OnAdShowListener, subscribed to ADMgr.onViewShow
			// in AdInit, is the handler on this panel.
			StartCoroutine(AdCheckCor());
		}
		else
		{
			restartButton.onClick.RemoveAllListeners();
			restartButton.onClick.AddListener(ButtonRestartGame);
			checkCoinBtn.gameObject.SetActive(true);
			adCheckCoinBtn.gameObject.SetActive(false);
		}
	}

	IEnumerator AdCheckCor()
	{
		// If the panel closes within these 5 seconds, StopAllCoroutines in OnWillClose cancels the
		// call.
		yield return new WaitForSeconds(5);
		ADMgr.Instance.OnViewShow();
	}

	public void AdRelease()
	{
		if (GameManager.Instance.isAccessAd)
		{
			adCheckCoinBtn.gameObject.SetActive(false);
		}
	}

	public void AdInit()
	{
		if (GameManager.Instance.isAccessAd)
		{
			adCheckCoinBtn.onClick.AddListener(adCheckCoinBtn_onClick);

			ADMgr.Instance.onViewShow += OnAdShowListener;


		}
	}

	public void AdQuit()
	{
		if (GameManager.Instance.isAccessAd)
		{
			ADMgr.Instance.onViewShow -= OnAdShowListener;

			adCheckCoinBtn.onClick.RemoveListener(adCheckCoinBtn_onClick);
		}
	}

	void adCheckCoinBtn_onClick()
	{
		// Either way the player revives from the checkpoint. A cached video only adds the ad and
		// its statistics first, and then the restart waits for the ShowVideoAd callback.
		if (ADMgr.Instance.cacheHasVideo)
		{
			UnityEngine.Debug.Log("############ adCheckCoinBtn_onClick 有广告加载好了");

			Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_ad_bringback_click.ToString(), "[AD][点击广告]复活点复活", "无");
			ADMgr.Instance.ShowVideoAd(() =>{
				UnityEngine.Debug.Log("adCheckCoinBtn_onClick enter!");
				Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_ad_bringback_getAward.ToString(), "[AD][获取奖励]复活点复活", "无");
				//变成复活按钮
				ScreenTransition.Instance.Cover(0);
				StartCoroutine(RestartGameAfter(ScreenTransition.Instance.transitionTime, true));
			});
		}
		else
		{
			UnityEngine.Debug.Log("############ adCheckCoinBtn_onClick 没有加载好的广告");
			//变成复活按钮
			ScreenTransition.Instance.Cover(0);
			StartCoroutine(RestartGameAfter(ScreenTransition.Instance.transitionTime, true));
		}
	}

	void ButtonRestartGameAd_onClick()
	{
		// Same shape for a plain restart: with no cached video, the restart happens at once.
		if (ADMgr.Instance.cacheHasVideo)
		{
			UnityEngine.Debug.Log("############ ButtonRestartGameAd_onClick 有广告加载好了");

			Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_ad_resultRestart_click.ToString(), "[AD][点击广告]结束界面15%触发重玩的人数", "无");
			ADMgr.Instance.ShowVideoAd(() =>{
				UnityEngine.Debug.Log("ButtonRestartGameAd_onClick resutlt");
				//变成重玩
				ButtonRestartGame();
				Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_ad_resultRestart_getAward.ToString(), "[AD][获取奖励]结束界面15%触发重玩的人数", "无");
			});
		}
		else
		{
			UnityEngine.Debug.Log("############ ButtonRestartGameAd_onClick 没有加载好的广告");
			ButtonRestartGame();
		}
	}

	void OnAdShowListener()
	{

		// Uses the same condition as SetupCheckpointButton, so the ad revive button appears only
		// when a checkpoint exists and the run did not finish successfully.
		if (GameController.Instance.playStatsController.IsCheckpointAvaible() && GameController.Instance.state != GameState.FinishedSuccess)
		{
			adCheckCoinBtn.gameObject.SetActive(true);
			Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_ad_bringback_canSee.ToString(), "[AD][可见]复活点复活", "无");
		}
		// Records the restart statistic whenever the restart button is visible, whichever listener
		// AdCheck bound to it.
		if (restartButton.gameObject.activeSelf)
		{
			Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_ad_resultRestart_canSee.ToString(), "[AD][可见]结束界面15%触发重玩的人数", "无");
		}
		UnityEngine.Debug.Log("adCheckCoinBtn : " + adCheckCoinBtn.gameObject.activeSelf);
	}

	public MenuPanel messagePopup;
}
