/*
 * Runs the main menu panel. Start places the logo, sets which buttons are visible and starts the
 * idle WaitAd timer. Each OnOpened starts per-frame countdown loops, the offer polling loop, coin
 * refresh, cloud sync and activity checks, and OnWillClose stops them again. Most button handlers
 * either open another panel through ButtonOpenScreen or MenuSystem, or run an internet check
 * behind the waiting blocker and then call the platform, ad or more-games services. The
 * moreGamesActive flag, set by the more-games show and hide events, makes the exit button do
 * nothing while that panel is up.
 */
using ZalderexMoreGames;
using SmartLocalization;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Microtransactions;

public class MainMenuGui : MenuPanel {


    public DifficutlySelectGui difficultySelectGui;
    public GameObject mainMenuLogoPrefab;
    public Transform logoSpawner;
    public Text dailyPercentText;
    public Text dailyCountdownText;
    public Text timeText;
    public CanvasGroup dailyChallangeButton;
    public Image dailyChallangeColor;
    public Subbuttons subbuttons;
    public GameObject achievementsButtonObject;

    public MenuPanel levelSelectPanel;

    public BackButtonController backButton;

    public Animator offerWallButtonAnimator;

    public CloudSaveIndicator cloudSaveIndicator;

    public LevelSelectGui levelSelectGui;
    public MenuPanel shopPanel;

    public Text coinText;
    public GameObject playButton;
    public DropletController dailyChallengeDroplet;


    public GameObject videoButton;

    public GameObject Logo;
    public Sprite logo_1;
    public Sprite logo_2;

    /// <summary>
    /// Created from mainMenuLogoPrefab in Start and kept hidden until SpawnLogoAfter shows it.
    /// </summary>
    private GameObject mainMenuLogo;
    /// <summary>
    /// True from OnShowMoreGames until half a second after OnHideMoreGames; while it is true,
    /// ButtonExitPressed returns without exiting.
    /// </summary>
    private bool moreGamesActive = false;
    /// <summary>
    /// Set in OnApplicationQuit so that OnDestroy skips unsubscribing from the more-games
    /// controller during shutdown.
    /// </summary>
    private bool applicationQuit = false;

    public GameObject notice;
    public GameObject noticeImage;
    public GameObject noticeButton;

    public GameObject giftButton;
    public MenuPanel giftPanel;
    public MenuPanel giftPanel_1;
    public MenuPanel giftPanel_2;
    public MenuPanel lotteryPanel;
    public MenuPanel giftPackPanel;
    [Header("老虎机MenuPanel")]
    public MenuPanel oneArmPanel;
    [Header("等待页面MenuPanel")]
    public MenuPanel waitPanel;
    [Header("活动签到页面MenuPanel")]
    public MenuPanel signInPanel;

    [Header("新活动签到页面")]
    public MenuPanel artSignInPanel;

    public Text progressText;

    public Image fillImg;


    public GameObject signButton;
    [Header("摇奖机按钮")]
    public GameObject lotteryButton;
    /// <summary>
    /// Holds the first MainMenuGui that runs Awake; later instances leave it unchanged, so it keeps
    /// pointing at the first one.
    /// </summary>
    public static MainMenuGui instance;

    void Awake() {
        if (instance == null) {
            instance = this;
        }
    }

    void Start() {
        // The logo is parented under logoSpawner, then its local scale and position are reset so
        // it sits at the spawner's origin at its authored size. It stays hidden until
        // SpawnLogoAfter activates it 0.1 s later.
        mainMenuLogo = Instantiate (mainMenuLogoPrefab);
        mainMenuLogo.transform.SetParent (logoSpawner);
        mainMenuLogo.transform.localScale = Vector3.one;
        mainMenuLogo.transform.localPosition = Vector3.zero;
        
        mainMenuLogo.SetActive (false);

        // The video button is shown only when adLock is exactly the string "1"; any other value
        // hides it.
        if (Plugin_Miririo.adLock == "1")
        {
            videoButton.SetActive(true);
        }
        else
        {
            videoButton.SetActive(false);
        }

        // The region check picks logo_2 when it returns true and logo_1 otherwise.
        if (ChanceAdManager.Instance.IsChina())
        {
            Logo.gameObject.GetComponent<Image>().sprite = logo_2;
        }
        else
        {
            Logo.gameObject.GetComponent<Image>().sprite = logo_1;
        }

        StartCoroutine (SpawnLogoAfter(0.1f));
        // Making the play button both the panel's initial selection and the EventSystem's current
        // selection gives keyboard or controller navigation a starting point.
        initiallySelected = new GameObject[1]{playButton};
        EventSystem.current.SetSelectedGameObject(playButton);
        // These subscriptions are removed in OnDestroy, except during application quit.
        MoreGamesPanelController.Instance.showPanelEvent += OnShowMoreGames;
        MoreGamesPanelController.Instance.hidePanelEvent += OnHideMoreGames;
        StartCoroutine(LoadImage());

        // The first WaitAd runs 15 s after Start and then every 15 s, until Update or OnWillClose
        // cancels the repeat.
        InvokeRepeating("WaitAd", 15f, 15f);
        StartCoroutine(OpenGamePop());
    }

    IEnumerator OpenGamePop()
    {
        // The GameManager flag makes the activity popup open only once, even when the menu is
        // started again. Yielding an integer waits a single frame before the flag is set and the
        // popup opens.
        if (!GameManager.Instance.isOpenGamePop)
        {
            yield return 10;
            GameManager.Instance.isOpenGamePop = true;
            OpenActivityPopupWindows();
        }
    }

    IEnumerator LoadImage()
    {
        // Time.time is recorded here so the elapsed load time can be logged after the download
        // finishes.
        double startTime = Time.time;
        WWW www = new WWW("https://cdn.example/giveitup1/notices/newYearNotice.png");
        yield return www;
        // On success the whole texture becomes a sprite with a centred pivot and replaces the
        // notice image. On error the notice image is left as it was, and the request is disposed
        // in both cases.
        if(www!=null&&string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            noticeImage.transform.GetComponent<Image>().sprite = sprite;
            startTime = Time.time - startTime;
            Debug.Log("WWW加载用时:"+startTime);
        }
        www.Dispose();
    }

    public void WaitAd()
    {
        System.Random ran = new System.Random();
        // Next(0, 100) returns 0 to 99. With an interProbability of "30", draws 0 to 29 pass,
        // which is about 30% of calls. int.Parse throws if interProbability is not a whole number.
        int ranNum = ran.Next(0, 100);
        if (ranNum < int.Parse(Plugin_Miririo.interProbability))
        {
        }
    }

    void Update() {
        // A click cancels every pending Invoke, including the repeating one from Start, and
        // schedules a single WaitAd. After the first click, WaitAd runs once, 15 s after the most
        // recent click.
        if (Input.GetMouseButtonDown(0)) {
            CancelInvoke();
            Invoke("WaitAd", 15f);
        }
        coinText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
        // Setting startInt to 1 before the call means GetPayCheck runs only once after login, not
        // every frame.
        if (Plugin_Miririo.ifLogin && Plugin_Miririo.startInt == 0) {
            Plugin_Miririo.startInt = 1;
            Plugin_Miririo.Instance.GetPayCheck();
        }
    }

    void OnDestroy() {
        // Outside of quitting, the handlers are removed so the more-games controller does not call
        // back into a destroyed menu.
        if (!applicationQuit && MoreGamesPanelController.Instance != null) {
            MoreGamesPanelController.Instance.showPanelEvent -= OnShowMoreGames;
            MoreGamesPanelController.Instance.hidePanelEvent -= OnHideMoreGames;
        }
    }

    void OnApplicationQuit() {
        applicationQuit = true;
    }

    /// <summary>
    /// This polls every 5 s with no exit. Each OnOpened starts the loop and OnWillClose stops it.
    /// </summary>
    IEnumerator CheckForCompletedOffers() {
        while (true) {
            // Each time offer coins are reported, a coin popup is shown whose single OK button
            // (index 0) closes it.
            AdvertManager.Instance.RefreshCoinRewards((int coins) => {

                string message = string.Format (LanguageManager.Instance.GetTextValue ("Popup.OfferWallCoinsReceived.Message"), coins);

                string buttonText = LanguageManager.Instance.GetTextValue ("Popup.Generic.Ok");
                
                MenuController.Instance.MenuSystem.ShowPopupMessage (MessagePopup.IconType.Coins, message, 1, new Color[1]{Color.green}, new string[1]{buttonText}, (int button) => {
                    if (button == 0) {
                        MenuController.Instance.MenuSystem.popupLayer.CloseCurrent ();
                    }
                });
            });

            yield return new WaitForSeconds(5);
        }
    }

    public override void RefreshCoins() {
        coinText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
    }

    private void RequestItemPricesForResults() {
        // The fetched price is cached in a static field, so the store is asked only while no price
        // has arrived yet. If several products come back, the last one's price is kept.
        if (ResultsGui.productPrice != null) {
            return;
        }

        string[] productIds = new string[] { Products.FreeCheckpoints.ToString() };

        PluginManager.Instance.Microtransactions.RequestProductData(productIds, (ProductDataResult productResult)=> {
            Logger.Log("StoreGUI: Prices arrived, success: "+productResult.success);
            if (productResult.success) {
                foreach(ProductData product in productResult.result) {
                    ResultsGui.productPrice = product.FormattedPrice;
                }
            }
        });
    }

    

    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);

        RequestItemPricesForResults();
        // These loops are started by name because Unity's StopCoroutine with a string, as used in
        // OnWillClose, only stops coroutines that were started by name.
        StartCoroutine("CountDownCoroutine");
        StartCoroutine("TimeTextCoroutine");
        StartCoroutine("CheckForCompletedOffers");
        SetupGooglePlayButton();
        SetupDailyChallengeButton();

        // Unlike the polling loop, this callback also refreshes the coin label before showing the
        // reward popup.
        AdvertManager.Instance.RefreshCoinRewards ((int coins) => {
            string message = string.Format (LanguageManager.Instance.GetTextValue ("Popup.OfferWallCoinsReceived.Message"), coins);
            string buttonText = LanguageManager.Instance.GetTextValue ("Popup.Generic.Ok");
            coinText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
        
            MenuController.Instance.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Coins, message, 1, new Color[1]{Color.green}, new string[1]{buttonText}, (int button) => {
                if (button == 0) {
                    MenuController.Instance.MenuSystem.popupLayer.CloseCurrent ();
                }
            });
        });

        AdvertManager.Instance.LoadRewardVideo();
        AdvertManager.Instance.LoadInterstitial();
        AdvertManager.Instance.LoadOfferWall();
        
        coinText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();

        CheckForUndecidedAutoSync();

        CloudSaveSyncronize();

        levelSelectGui.OnOpened (data);

        // The gift button is hidden only when all three gift flags read 1; if any one differs, it
        // stays visible.
        if (SaveManager.Instance.ExpandSave_Get_GIFT() == 1 &&
            SaveManager.Instance.ExpandSave_Get_GIFT_1() == 1 &&
            SaveManager.Instance.ExpandSave_Get_GIFT_2() == 1)
        {
            giftButton.SetActive(false);
        }

        checkDay();
        

        void checkDay()
        {
            string nowTime = System.DateTime.Now.ToString("yyyy-MM-dd");
            Debug.Log("ifLogin : " + Plugin_Miririo.ifLogin);
            // buDanId is cleared right after BuDan_1, so a pending id is processed only once and
            // only while logged in.
            if(Plugin_Miririo.ifLogin && Plugin_Miririo.buDanId != string.Empty)
            {
                Plugin_Miririo.Instance.BuDan_1(Plugin_Miririo.buDanId);
                Plugin_Miririo.buDanId = string.Empty;
            }

            // Updates the sign-in progress display before the activity time is refreshed and the
            // sign-in panel is checked.
            UpdateArtSignInDisplay();
            ActivityDateCenter.Instance.DoAnctionGetNetTime();
            if(ArtSignInGui.Instance != null)
            {
                ArtSignInGui.Instance.CheckSignWave();
            }
            // Once the activity clock is past a fixed cutoff, the sign-in button is hidden. The
            // lottery button is hidden for one specific channel ID.
            if(ActivityDateCenter.Instance.GetCurrentTime() > new System.DateTime(2021,6,20,23,59,59))
            {
                signButton.gameObject.SetActive(false);
            }
            if(Plugin_Miririo.Instance.GetChannelID() == "huawei")
            {
                lotteryButton.gameObject.SetActive(false);
            }
        }
    }

    private void SetupGooglePlayButton() {
    }

    private void SetupDailyChallengeButton() {
		// Before the tutorial is completed, the daily challenge button is shown at half opacity,
		// cannot be clicked, uses the gray color and has its droplet hidden.
		if (SaveManager.Instance.IsTutorialCompleted ()) {
			if (dailyChallengeDroplet != null) {
				dailyChallengeDroplet.gameObject.SetActive (true);
			}

			dailyChallangeButton.interactable = true;
			dailyChallangeButton.alpha = 1.0f;
			dailyChallangeColor.color = Database.Instance.GetColor(ColorType.ButtonBlue);
		} else {
			if (dailyChallengeDroplet != null) {
				dailyChallengeDroplet.gameObject.SetActive (false);
			}

			dailyChallangeButton.interactable = false;
			dailyChallangeButton.alpha = 0.5f;
			dailyChallangeColor.color = Database.Instance.GetColor(ColorType.ButtonGray);
		}
	}

    private void SetupNewYearNotice()
    {
        if (SaveManager.Instance.IsTutorialCompleted())
        {
            notice.SetActive(true);

            PlayerPrefs.SetInt("NewYear", 1);
        }
    }

    public void NoticeButtonEvent()
    {
        if (!notice.activeSelf)
        {
            notice.SetActive(true);
        }
    }

    IEnumerator CountDownCoroutine() {        
        while(true)
        {
            // Runs every frame while the panel is open, so both labels stay live until OnWillClose
            // stops the loop.
            int percentage = SaveManager.Instance.GetDailyChallengePercentage();

            dailyPercentText.text = percentage.ToString()+"%";
            dailyCountdownText.text = DailyEventController.Instance.GetNextDayFormattedCountown().ToString();
            yield return null;
        }
    }

    IEnumerator TimeTextCoroutine() {        
        while(true)
        {
            timeText.text = DailyEventController.Instance.GetNextDayFormattedCountown().ToString();
            yield return null;
        }
    }

    IEnumerator SpawnLogoAfter(float seconds) {
        yield return new WaitForSeconds (seconds);
        mainMenuLogo.SetActive (true);
    }

    public void ButtonEditorPressed() {
        SceneLoader.LoadLevel (5);
    }

    public void ButtonExitPressed() {
		if (moreGamesActive) {
			return;
		}
		Plugin_Miririo.Instance.Exit(true);
		Debug.Log("Exit");
    }

    private void ButtonUnlockAllPressed() {
    }

    private void ButtonNoAdPressed() {
    }

    public void ButtonDailyChallengePressed() {
        AnalyticsManager.LogEvent ("DailyChallengePressed");

        // The difficulty panel is opened next. BeginDailyChallenge, which takes challenge data, is
        // what starts the level.
        DailyChallengeData data = DailyEventController.Instance.GetDailyChallengeDataForToday ();

        // First check for difficulty
        SelectDailyChallengeDifficulty ();
    }

    void SelectDailyChallengeDifficulty() {
        MenuSystem.guiLayer.OpenPanel (difficultySelectGui);
    }

    void BeginDailyChallenge(DailyChallengeData dailyChallengeData) {
		// The screen is covered and the panel animator is told to close before the level loads.
		ScreenTransition.Instance.Cover (0);

        Animator.SetBool ("Open", false);
        
        levelSelectGui.OnWillClose();

        // Start daily challenge
        StartCoroutine (LoadLevelAfter (dailyChallengeData, ScreenTransition.Instance.transitionTime));
    }

    IEnumerator LoadLevelAfter(DailyChallengeData dailyChallengeData, float seconds) {
        Hashtable data = new Hashtable ();
        data["dailyChallenge"] = dailyChallengeData;

        // The first loop waits while the current animator state is past its end, that is, until
        // the close state starts playing. The second loop waits until that state has played once
        // in full (normalized time above 1.0). Only then is the loaded level activated.
        SceneLoader.LoadLevel (GameController.GameScene, true, data, true);

        Logger.Log("Animator normalized time: " + Animator.GetCurrentAnimatorStateInfo(0).normalizedTime, "ff00ff");
        while (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f) {
            yield return null;
        }

        Logger.Log("Animator normalized time: " + Animator.GetCurrentAnimatorStateInfo(0).normalizedTime, "0000ff");
        while (true) {
            Logger.Log("Animator normalized time: " + Animator.GetCurrentAnimatorStateInfo(0).normalizedTime, "0000ff");
            if (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f) {
                break;
            }
            yield return null; //wait for next frame
        }

        SceneLoader.ActivateLevel();
    }

    void OnHideMoreGames() {
        // moreGamesActive is cleared 0.5 s later in HideMoreGames, so the exit button and the back
        // button listener return only after that delay.
        MenuPanel.OnClosedEvent.Invoke();
        StartCoroutine (HideMoreGames ());
        ButtonController.onClickEvent.Invoke (false);
    }

    IEnumerator HideMoreGames() {
        yield return new WaitForSeconds(0.5f);
        moreGamesActive = false;
        InputController.Instance.AddInputListener(backButton);
    }

    void OnShowMoreGames() {
        // The back button listener is removed while more-games is shown and is added back in
        // HideMoreGames.
        InputController.Instance.RemoveInputListener(backButton);
        WaitingBlocker.Instance.HideWaitingBlocker();
        ButtonController.onClickEvent.Invoke (false);
        moreGamesActive = true;
    }

    public void ButtonPlayPressed() {
        // The tutorial is loaded instead of level select only on Android when the tutorial is not
        // yet completed. The load waits for the screen transition to finish covering.
        if (!SaveManager.Instance.IsTutorialCompleted () && PlatformChecker.PlatformType == PlatformTypes.Android) {
            ScreenTransition.Instance.Cover (0);
            StartCoroutine (LoadTutorialAfter(ScreenTransition.Instance.transitionTime));
        } else {
            ButtonOpenScreen (levelSelectPanel);
        }

		AnalyticsManager.LogEvent("PlayPressed");
    }

    public void ButtonToGift() {
        ButtonOpenScreen (giftPackPanel);
    }

     public void ButtonToLottery() {
        ButtonOpenScreen (lotteryPanel);
    }

    public void ButtonToArtSignIn() {
        // Before cnStartTime a notice popup is shown. Between the start and cnEndTime the sign-in
        // panel opens. At or after cnEndTime the button does nothing.
        System.DateTime now = ActivityDateCenter.Instance.GetCurrentTime();
        if(now < ActivityDateCenter.Instance.cnStartTime)
        {
            var popupMessage = "未到活动时间，请耐心等待！";
    		MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info, popupMessage, 1,
    			new Color[1] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[1] { "确定" }, (int buttonIndex) => {
    				MenuSystem.popupLayer.CloseCurrent();
    			});
        }
        else if(now < ActivityDateCenter.Instance.cnEndTime)
        {
            ButtonOpenScreen (artSignInPanel);
        }
    }
    private void UpdateArtSignInDisplay()
    {
        int arttimes = SaveManager.Instance.ExpandSave_Get_cnActivitySignInDay();
        // Float division gives a fill that counts down as days are signed. For example, 3 days
        // gives 1 - 3/7 ≈ 0.571 and the text "3/7", and 7 days gives an empty fill.
        fillImg.fillAmount = 1 - arttimes / 7f;
        progressText.text = arttimes.ToString() + "/7";
    }
    public void ButtonToOneArm() {
        ButtonOpenScreen (oneArmPanel);
    }

    public void ButtonToSignIn() {
        ButtonOpenScreen (signInPanel);
    }

	public void MoreGamesButton() {
        // The blocker is hidden as soon as the connection check answers, whichever way it goes.
        WaitingBlocker.Instance.ShowWaitingBlocker ();
        InternetChecker.Instance.IsConnected ( (bool connected) => {
            WaitingBlocker.Instance.HideWaitingBlocker();
			if (connected) {
                // In the editor, the show and hide handlers run around opening the store page in a
                // browser, so the flag and back button behave as they would with the real panel.
                if (PlatformChecker.ValidPlatform (PlatformTypes.Editor)) {
                    OnShowMoreGames ();
                    Application.OpenURL ("https://play.google.com/store/apps/developer?id=Zalderex+Games+Ltd.");
                    OnHideMoreGames ();
                } else {
                    MoreGamesPanelController.Instance.Show ();
                }

                AnalyticsManager.LogEvent("moreGamesPressed");
			} else {
				MenuSystem.ShowNoConnectionDialog ();

				AnalyticsManager.LogEvent("NoInternetConnection");
            }
        });
    }

	public void ButtonGooglePlayPressed() {
		GooglePlayPressed ();
    }

    private void GooglePlayPressed() {
		Logger.Log ("Google Play Button pressed");

		// When not signed in, the player logs in, and the callback then either asks about auto
		// sync or syncs. It runs whether or not the login succeeded. When already signed in, the
		// sub-button menu is toggled instead.
		if (!PluginManager.Instance.GamePlatform.IsSignedIn ()) {
			
            WaitingBlocker.Instance.ShowWaitingBlocker ();
            InternetChecker.Instance.IsConnected ((bool connected) => {

				if (connected) {
					
                    Logger.Log("Google Play Login");
					PluginManager.Instance.GamePlatform.Login((GamePlatform.AsyncResult result) => {
						Logger.Log("Google Play Result: "+result.success + " -> "+result.error);
						WaitingBlocker.Instance.HideWaitingBlocker();

						if(SaveManager.Instance.AutoSync==CloudSaveAutoSync.NotSet) {							
							CheckForUndecidedAutoSync();
						}
						else {
							CloudSaveSyncronize();
						}
					});
				} else {
					WaitingBlocker.Instance.HideWaitingBlocker();
					MenuSystem.ShowNoConnectionDialog ();

                    AnalyticsManager.LogEvent("NoInternetConnection");
                }
            });
		} else {
			
			subbuttons.Toggle ();
			
			if(subbuttons.IsOpened) {
				AnimationOfferWallHide();
			}
			else {
				AnimationOfferWallOpen();
			}

			EventSystem.current.SetSelectedGameObject(achievementsButtonObject);
		}
	}

    public void ButtonAchievementsPressed()
    {
        // The sub-button menu is closed and selection is returned to the achievements button
        // before the connection check.
        subbuttons.Close();

		EventSystem.current.SetSelectedGameObject(achievementsButtonObject);

        WaitingBlocker.Instance.ShowWaitingBlocker ();
        InternetChecker.Instance.IsConnected ((bool connected) => {
            WaitingBlocker.Instance.HideWaitingBlocker();
			if (connected) {
                PluginManager.Instance.GamePlatform.ShowAllAchievements();
                AnalyticsManager.LogEvent("AchievementsPressed");
			} else {
				MenuSystem.ShowNoConnectionDialog ();

				AnalyticsManager.LogEvent("NoInternetConnection");
            }
        });
    }

    public override void OnWillClose() {
        base.OnWillClose();
        levelSelectGui.OnWillClose();

        Debug.Log("取消调用插屏广告"); 
        // This stops the pending WaitAd timers and the loops that OnOpened starts while the menu is
        // closed.
        CancelInvoke();
        StopCoroutine("CountDownCoroutine");
        StopCoroutine("TimeTextCoroutine");
        StopCoroutine("CheckForCompletedOffers");
    }

    public void ButtonLeaderboardPressed() {
        subbuttons.Close();

		EventSystem.current.SetSelectedGameObject(achievementsButtonObject);

        WaitingBlocker.Instance.ShowWaitingBlocker ();
        InternetChecker.Instance.IsConnected ((bool connected) => {
            WaitingBlocker.Instance.HideWaitingBlocker();
			if (connected) {
                PluginManager.Instance.GamePlatform.ShowAllLeaderboards(LeaderboardData.TimeScope.AllTime);
                AnalyticsManager.LogEvent("LeaderboardsPressed");
			} else {
				MenuSystem.ShowNoConnectionDialog ();

				AnalyticsManager.LogEvent("NoInternetConnection");
            }
        });
	}

    public void ButtonLogoutPressed() {
        subbuttons.Close();

		EventSystem.current.SetSelectedGameObject(achievementsButtonObject);

        // Calls CloudSaveSyncronize after logout, which shows the success or error indicator
        // depending on the auto-sync setting.
        PluginManager.Instance.GamePlatform.Logout();

		CloudSaveSyncronize ();
    }
		
	public void ButtonOfferWall() {
        Debug.Log("ButtonOfferWall");

        WaitingBlocker.Instance.ShowWaitingBlocker ();
        InternetChecker.Instance.IsConnected ((bool connected) => {
            WaitingBlocker.Instance.HideWaitingBlocker();
			if (connected) {
				AdvertManager.Instance.LaunchOfferWall ("coin");
			
				AnalyticsManager.LogEvent("OfferWallButtonPressed");
			} else {
				MenuSystem.ShowNoConnectionDialog ();

				AnalyticsManager.LogEvent("NoInternetConnection");
            }
        });
    }

	public void AnimationOfferWallOpen() {
	}

	public void AnimationOfferWallHide() {
	}

    IEnumerator LoadTutorialAfter(float seconds) {
		yield return new WaitForSeconds (seconds);

		// The section number is chosen between the first and last tutorial in the config. It
		// builds the resource name, so section 2 loads "tutorial2".
		int sectionNumber = SaveManager.Instance.GetCurrentTutorialSection (ConfigDatabase.Instance.tutorialConfig.firstTutorial, ConfigDatabase.Instance.tutorialConfig.lastTutorial);
		TutorialData tutorialData = new TutorialData ();
		tutorialData.levelResource = "tutorial" + sectionNumber;
		tutorialData.sectionNumber = sectionNumber;

		Hashtable levelData = new Hashtable();
		levelData.Add ("tutorialData", tutorialData);

		SceneLoader.LoadLevel (GameController.GameScene, levelData);
    }

    private void CheckForUndecidedAutoSync() {
    }

	private void CloudSaveSyncronize(bool blocker=false) {
		// When auto sync is not On, only the error indicator is shown and no sync is attempted.
		if (SaveManager.Instance.AutoSync == CloudSaveAutoSync.On) {
			cloudSaveIndicator.IndicateProgress ();

			if(blocker) {
                WaitingBlocker.Instance.ShowWaitingBlocker();
			}

			SaveManager.Instance.Syncronize ((bool success) => {
                if (cloudSaveIndicator == null)
                    //Could happen if user clicks on the menu back button while this is waiting
                    return;

                if (success ) {
					cloudSaveIndicator.IndicateSuccess ();
				} else {
					cloudSaveIndicator.IndicateError ();
				}

				
				// With the blocker, a finished sync also refreshes level select and writes the new
				// total into every CoinDisplay in the scene, because the sync can change the saved
				// progress and coins.
				if(blocker) {
                    WaitingBlocker.Instance.HideWaitingBlocker();
					levelSelectGui.SelectLastUnlocked();
					levelSelectGui.RefreshSelf();

					CoinDisplay[] coinDisplays = FindObjectsOfType<CoinDisplay>();
					int coins = SaveManager.Instance.GetTotalCollectedCoins();

					for (int i=0; i < coinDisplays.Length; i++ ) {
						coinDisplays[i].SetText(coins.ToString());
					}
				}

				// The daily challenge button is set up again because sync can change whether the
				// tutorial counts as completed.
				if (dailyChallangeButton != null) {
					SetupDailyChallengeButton();
				}
            });
		} else {
			cloudSaveIndicator.IndicateError ();
		}
	}

    IEnumerator CheckForSupportedCloudSave() {
        // After a 1.2 s delay, iOS players whose cloud save is not supported get an info popup;
        // other platforms get nothing.
        yield return new WaitForSeconds (1.2f);
		
        Logger.Log ("CheckForSupportedCloudSave");
        if (PlatformChecker.PlatformType == PlatformTypes.iOS && !PluginManager.Instance.CloudSave.IsCloudSaveSupported ()) {
            string message = LanguageManager.Instance.GetTextValue ("Popup.EnableiCloud.Message");
            string buttonText = LanguageManager.Instance.GetTextValue ("Popup.Generic.Ok");

            this.MenuSystem.ShowPopupMessage (MessagePopup.IconType.Info, message, 1, new Color[1]{Color.green}, new string[1]{buttonText}, (int index) => {
                MenuController.Instance.MenuSystem.popupLayer.CloseCurrent ();
            });
        }
    }



    public void CloseThenOpen()
    {
        ButtonOpenScreen (waitPanel);
    }
    public void OpenActivityPopupWindows()
    {
        // Needs an object tagged PopupMgr that has a PanelManager with at least 13 screen prefabs;
        // otherwise this throws.
        PanelManager panelManager = GameObject.FindGameObjectWithTag("PopupMgr").GetComponent<PanelManager>();
        panelManager.OpenPanel(panelManager.screenPrefabs[12]);
    }

    /// <summary>
    /// 观看视频广告
    /// </summary>
    public void mmShowVideoAd() {
        // The completion callback only writes to the log; it gives no reward.
        ADMgr.Instance.ShowVideoAd(() =>
        {
            Debug.Log("广告正常播放ok  boom boom boom!!!");
        });
    }

    /// <summary>
    /// 加载视频
    /// </summary>
    public void mmLoadVideoAd() {
        ADMgr.Instance.LoadVideoAd();
    }
}
