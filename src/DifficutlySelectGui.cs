/*
 * Menu panel where the player picks a daily challenge difficulty and starts it. Difficulty buttons
 * raise onDifficultyChanged. The handler saves the choice, sends analytics events, and moves the
 * other buttons between selection states so the player gets one switch after the first pick. The
 * play button reads the saved difficulty and, if one is chosen, covers the screen, closes the
 * panel and loads the game scene with today's challenge data. When GameManager allows ads, AdInit
 * reroutes the play button and opening the panel may show a video ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DifficutlySelectGui : MenuPanel, IAdAccess
{
	public Text coinsText;

    public Text easyCoins;
    public Text mediumCoins;
    public Text hardCoins;
    public Button PlayBtn;

    public List<DifficultyChangeButton> btnList;
	public bool isLoading;
	public DailyChallengeDifficulty difficulty;

	private void Awake ()
	{
        // AdInit later removes this runtime listener and installs either the ad path or this same
        // handler.
        PlayBtn.onClick.AddListener(PlayGame_onClick);
    }

	// Use this for initialization
	void Start ()
	{
        foreach (var t in btnList)
        {
            // Subscribed here and removed in OnDestroy, so destroyed panels stop receiving button
            // events.
            t.onDifficultyChanged += DealDifficultyChanged;
        }
	}

	void OnDestroy()
	{
        foreach (var t in btnList)
        {
            t.onDifficultyChanged -= DealDifficultyChanged;
        }
	}

    private void DealDifficultyChanged(object sender, System.EventArgs e)
    {
        // Sender is expected to be a DifficultyChangeButton; any other sender gives null here.
        DifficultyChangeButton sourceBtn = sender as DifficultyChangeButton;
        // Runs for every status, so the saved difficulty always follows the button that raised the
        // event.
        difficulty = sourceBtn.Difficulty;
        SetManDian(difficulty);
        SaveManager.Instance.SetDailyChallengeDifficulty(difficulty);
        var status = sourceBtn.SelfStatus;
        switch (status)
        {
            // First pick: every other button becomes CanSwitch, and the picked difficulty is
            // flagged in SaveManager.
            case DifficultyChangeButton.DifficultyButtonStatus.CanSelect:
                foreach (var btn in btnList)
                {
                    if (btn != sourceBtn)
                    {
                            btn.SelfStatus = DifficultyChangeButton.DifficultyButtonStatus.CanSwitch;
                            btn.ShowStatusToUser();
                    }
                    else
                    {
                        SaveManager.Instance.SetDailyDifficultyStatus(difficulty, true);
                    }
                }
                break;
            case DifficultyChangeButton.DifficultyButtonStatus.Selected:
                break;
            // Switching: every other button becomes CanNotSwich, so no further switch is offered.
            case DifficultyChangeButton.DifficultyButtonStatus.CanSwitch:
                foreach (var btn in btnList)
                {
                    if (btn != sourceBtn)
                    {

                        btn.SelfStatus = DifficultyChangeButton.DifficultyButtonStatus.CanNotSwich;
                        btn.ShowStatusToUser();
                    }
                    else
                    {
                        SaveManager.Instance.SetDailyDifficultyStatus(difficulty, true);
                    }
                }
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_dailyChallenge_changeDifficulty.ToString(), "每日挑战更改难度的人数", "无");
                break;
            case DifficultyChangeButton.DifficultyButtonStatus.CanNotSwich:
                break;
        }
    }

    public override void OnOpened(Hashtable data)
	{
		base.OnOpened(data);

		RefreshCoins();

        // Reward labels come from config, e.g. an easyCoins of 10 shows "+10".
        easyCoins.text = "+"+ConfigDatabase.Instance.dailyCoinsConfig.easyCoins;
        mediumCoins.text = "+" + ConfigDatabase.Instance.dailyCoinsConfig.mediumCoins;
        hardCoins.text = "+" + ConfigDatabase.Instance.dailyCoinsConfig.hardCoins;

        // Resets this static flag each time the panel opens.
        NotEnoughCoinsPopup.isNotEnoughOpen = false;
        Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_dailyChallenge_enter.ToString(), "每日挑战进入的玩家数量", "无");
        AdCheck();
    }

    private void BeginDailyChallenge(DailyChallengeDifficulty difficulty)
	{
		// Blocks a second start while a load is running; LoadLevelAfter clears the flag.
		if (isLoading)
		{
			return;
		}
		isLoading = true;
		// The challenge data comes from DailyEventController for today, not from the difficulty
		// argument.
		DailyChallengeData data = DailyEventController.Instance.GetDailyChallengeDataForToday();

		Animator.SetBool(Animator.StringToHash("Open"), false);
		ScreenTransition.Instance.Cover(0);
        OnWillClose();
        // The coroutine waits for the same transition time the screen cover uses.
        StartCoroutine(LoadLevelAfter(data, ScreenTransition.Instance.transitionTime));
	}

    public override void OnWillClose()
    {
        base.OnWillClose();
        RiseUp riseUp = RiseUp.instance;
        if (riseUp != null)
        {
            riseUp.SlideUp();
        }
    }

    private void RefreshCoins()
	{
		coinsText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString ();
	}

	private IEnumerator LoadLevelAfter (DailyChallengeData dailyChallengeData, float seconds)
	{
		var data = new Hashtable();
		data["dailyChallenge"] = dailyChallengeData;
		// Loading starts at once, but the scene is activated only after the cover transition has
		// had time to finish.
		SceneLoader.LoadLevel (GameController.GameScene, true, data, true);
		yield return new WaitForSeconds(seconds);
		SceneLoader.ActivateLevel();
		isLoading = false;
	}

    private void PlayGame_onClick()
    {
        // Reads the difficulty from SaveManager rather than the field, so a choice saved in an
        // earlier session still starts the game.
        difficulty = SaveManager.Instance.GetDailyChallengeDifficulty();
        if (difficulty != DailyChallengeDifficulty.Unselected)
        {
            BeginDailyChallenge(difficulty);
            Debug.Log("进入日常挑战   游戏开始");
        }
        else
        {
            Debug.Log("没选择难度就试图开始每日挑战");
        }
    }

    /// <summary>
    /// Sends one analytics event per concrete difficulty; Unselected and any other value send
    /// nothing.
    /// </summary>
    private void SetManDian(DailyChallengeDifficulty difficulty)
    {
        switch (difficulty)
        {
            case DailyChallengeDifficulty.Unselected:
                break;
            case DailyChallengeDifficulty.Easy:
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_dailyChallenge_select_easy.ToString(), "每日挑战选择简单关卡的人数", "无");
                break;
            case DailyChallengeDifficulty.Medium:
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_dailyChallenge_select_medium.ToString(), "每日挑战选择中等关卡的人数", "无");
                break;
            case DailyChallengeDifficulty.Hard:
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_dailyChallenge_select_hard.ToString(), "每日挑战选择困难关卡的人数", "无");
                break;
            default:
                break;
        }
    }


    #region 提现广告
    public void AdCheck()
    {
        if (GameManager.Instance.isAccessAd)
        {
            // Preloads a video ad, then schedules a chance to show it four seconds after the panel
            // opens.
            ADMgr.Instance.LoadVideoAd();
            StartCoroutine(OpenThePanelWaitAdCor());
            Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_ad_edOpenPanel_canSee.ToString(),"[AD][可见]每日挑战界面打开15%触发的人数", "无");
            Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_ad_edPlayButton_canSee.ToString(), "[AD][可见]每日挑战界面点击开始按钮15%触发的人数", "无");

        }
    }
    public void AdRelease()
    {

    }
    public void AdInit()
    {
        if (GameManager.Instance.isAccessAd)
        {
            // RemoveAllListeners clears only listeners added in code, so inspector-assigned ones
            // stay.
            PlayBtn.onClick.RemoveAllListeners();
            PlayBtn.onClick.AddListener(PlayGame_ad_onClick);
        }
        else
        {
            PlayBtn.onClick.RemoveAllListeners();
            PlayBtn.onClick.AddListener(PlayGame_onClick);
        }
    }
    public void AdQuit()
    {

    }

    IEnumerator OpenThePanelWaitAdCor()
    {
        yield return new WaitForSeconds(4);
        // Random.Range with integers excludes the maximum, so it returns 1 to 99 and this branch
        // runs with a chance of 25 in 99, about 25 percent.
        if (Random.Range(1, 100) <= 25)
        {
            Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_ad_edOpenPanel_click.ToString(), "[AD][点击广告]每日挑战界面打开15%触发的人数", "无");
            ADMgr.Instance.ShowVideoAd(() =>
            {
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_ad_edOpenPanel_getAward.ToString(), "[AD][获取奖励]每日挑战界面打开15%触发的人数", "无");
            });
        }
    }

    private void PlayGame_ad_onClick()
    {
        if (Random.Range(1, 100) <= 25)
        {
            Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_ad_edPlayButton_click.ToString(), "[AD][点击广告]每日挑战界面点击开始按钮15%触发的人数", "无");
            // On this path the game starts only from inside the ad's reward callback.
            ADMgr.Instance.ShowVideoAd(() => {
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_ad_edPlayButton_getAward.ToString(), "[AD][获取奖励]每日挑战界面点击开始按钮15%触发的人数", "无");
                PlayGame_onClick();
            });
        }
        else
        {
            PlayGame_onClick();
        }
    }

    #endregion

}
