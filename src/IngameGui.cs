/*
 * Drives the in-game HUD for one run: before play it shows stage info, the menu and play buttons
 * and the shield offer, and during play it shows the progress percentage, difficulty arrows and
 * tap feedback. Start subscribes to GameController's onInitialized, and OnGameInitialized then
 * wires the remaining game events and lays out the panel for a normal stage, a daily challenge or
 * a tutorial. totalCoins is a display-only balance that shield selection raises and lowers. The
 * saved balance is reduced only when play is pressed or the panel is hidden before play. Awake
 * sets the static instance field.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;
using SmartLocalization;
using UnityEngine.EventSystems;

public class IngameGui : MenuPanel, IInputListener
{
    public ProgressBar progressBar;

    public DifficultyArrow difficutlyArrow;

    public GameObject coinsProgress;
    public Text coinsText;
    public Text nowCollectedCoins;
    public DailyProgressPercent dailyProgress;
    public Text percentText;
    public StageInfo stageInfo;

    public TutorialMessage tutorialMessage;
    public GameObject tutorialControllerHelp;

    public TapCircle tapCircle;

    public IngameMenuButton menuButton;
    public IngameMenuButton playButton;

    private Button playButtonButton;

    public GameObject shieldPanel;
    public Text shield;
    /// <summary>
    /// Taken from GameController's percentInBackground in Start; hidden on initialization and shown
    /// when the game starts.
    /// </summary>
    private BigPercent pib;
    // Private Variables
    //---------------------------------------------------
    private int totalCoins;
    /// <summary>
    /// Coin price of the chosen shield pack, charged to the save when play is pressed or the panel
    /// is hidden before play; OneShield sets it to 0.
    /// </summary>
    private int currentSelectedShieldCoinValue;
    // Public Variables
    //---------------------------------------------------
    public static IngameGui instance;
    [Header("显示皮肤技能")]
    public DifficultyArrow skinSkillArrow;

    // Awake, called first
    //-------------------------------------------------------
    private void Awake()
    {
        instance = this;
    }

    // Start, called after Awake
    //-------------------------------------------------------
    private Canvas canvas;
    /// <summary>
    /// Copied from the saved TapIndicator setting on initialization; while false, InputOccured
    /// shows no tap circle.
    /// </summary>
    private bool needTapIndicator;
    private BigPercent percentAnim;
    /// <summary>
    /// Turned off on initialization and turned on when play is pressed.
    /// </summary>
    public GameObject inputBlockerForShields;
    /// <summary>
    /// Hidden in Start and revealed one second later by EnablePlayAfter; hidden again when play or
    /// return to menu is pressed.
    /// </summary>
    public GameObject bigPlayBtn;
    void Start()
    {
        // Start reads GameController.Instance, so that instance must already exist; percentText
        // and percentAnim both come from this same object.
        pib = GameController.Instance.percentInBackground;
        canvas = GetComponentInParent<Canvas>();
        tapCircle.gameObject.SetActive(false);

        percentText = pib.GetComponent<Text>();
        percentAnim = pib.GetComponent<BigPercent>();

        bigPlayBtn.SetActive(false);
        StartCoroutine(EnablePlayAfter(1f));
        // Everything else waits for onInitialized, where the game events are subscribed and the
        // panel is laid out.
        GameController.Instance.onInitialized += OnGameInitialized;
        // The difficulty labels are fetched once, in the language loaded at this point;
        // UpdateDifficultyArrow picks from them.
        easyString = LanguageManager.Instance.GetTextValue("Difficulty.Easy");
        mediumString = LanguageManager.Instance.GetTextValue("Difficulty.Medium");
        hardString = LanguageManager.Instance.GetTextValue("Difficulty.Hard");
        bonusString = LanguageManager.Instance.GetTextValue("Difficulty.Bonus");
    }

    
    void OnEnable (){
        // Subscribes while enabled and unsubscribes in OnDisable, so a disabled HUD gets no coin
        // updates; the balance is re-read from the save each time the panel is enabled.
        CheckGameStatus.Instance.OnCoinCountChange += RefreshCoinsDisplayOnly;
        totalCoins = SaveManager.Instance.GetTotalCollectedCoins();
        RefreshCoinsDisplayOnly();
        
        // Re-enables the shield toggles that ButtonPlayGame and ButtonHidePanelBeforePlay lock.
        shields.ForEach(t => t.interactable = true);
    }

    void OnDisable(){
        CheckGameStatus.Instance.OnCoinCountChange -= RefreshCoinsDisplayOnly;
    }

    private string easyString = string.Empty;
    private string mediumString = string.Empty;
    private string hardString = string.Empty;
    private string bonusString = string.Empty;
    /// <summary>
    /// Lane types the difficulty arrow has already announced; nothing in this class clears the set,
    /// so each type is announced at most once while this component lives.
    /// </summary>
    HashSet<LaneType> previouslaneDifficulties = new HashSet<LaneType>();

    void LateUpdate(){
        // In a daily challenge, the coin counter's first child is forced back to full scale every
        // frame and the run's collected coins are shown, e.g. 12 coins gives "+12".
        if (GameController.Instance.IsDailyChallenge)
        {
            coinsProgress.transform.GetChild(0).transform.localScale = Vector3.one;
            nowCollectedCoins.text = "+" + GameController.Instance.PlayStats.NumberOfCoinsCollected;
        }
    }

    /// <summary>
    /// Hides the pre-game widgets and shrinks the percentage when the panel closes;
    /// ButtonReturnToMainMenu also calls it directly.
    /// </summary>
    public override void OnWillClose ()
    {
        base.OnWillClose ();
        stageInfo.Hide ();
        menuButton.Hide ();

        Animator.SetBool ("Open", false);
        percentAnim.ScaleDown();

        playButton.Hide ();

    }

    // On Game Initialized, Initialize this level if it matches, else initialize whole ui.
    //------------------------------------------------------
    void OnGameInitialized ()
    {
        // Registering as an input listener routes taps to InputOccured; onPlayStatsChanged is
        // assigned rather than added, so it replaces any handler set before.
        GameController.Instance.inputController.AddInputListener (this);
        GameController.Instance.playStatsController.onPlayStatsChanged = OnPlayStatsChanged;
        GameController.Instance.ballController.onLaneChange += OnLaneChange;
        GameController.Instance.onGameStarted += OnGameStarted;

        GameController.Instance.onShieldPackSelection += OnShieldPackSelection;
        GameController.Instance.onRefreshShieldCounter += OnRefreshShieldCounter;
        GameController.Instance.onGameEnded += OnGameEnded;


        // Records the saved balance in PlayStats.coinsBeforeThis before shield selection changes
        // the local copy.
        totalCoins = SaveManager.Instance.GetTotalCollectedCoins();
        GameController.Instance.PlayStats.coinsBeforeThis = totalCoins;

        RefreshCoinsDisplayOnly();

        // Percentage color and progress are drawn once up front, so they are right before the
        // first stats change.
        RefreshPercentageColor ();
        RefreshPercentageProgress ();
        ShowStageInfo ();
        menuButton.Show ();

        playButton.Show ();

        tutorialMessage.gameObject.SetActive (false);
        tutorialControllerHelp.SetActive(false);

        // The progress bar, shield panel, input blocker and percentage all start hidden; the mode
        // branches below turn back on what each mode needs.
        progressBar.gameObject.SetActive (false);
        shieldPanel.gameObject.SetActive (false);
        inputBlockerForShields.SetActive(false);
        pib.gameObject.SetActive(false);

        playButtonButton = playButton.GetComponent<Button>();

        if (GameController.Instance.IsNormalStage)
        {
            // A permanent shield value of 1 skips the shop and grants three shields; otherwise
            // shields carried over from the previous level are used if there are any, and the shop
            // panel appears only when none are carried.
            if(SaveManager.Instance.ExpandSave_Get_PermanentShield()!=1){
                if (SaveManager.Instance.GetPlayerNextLevelShieldCount() == 0)
                {
                    shieldPanel.SetActive(true);
                }
                else
                {
                    shieldPanel.SetActive(false);
                    // Carried shields move into this run's stats and the saved count is cleared,
                    // so they are used once; e.g. 2 saved shields give 2 here and leave 0 in the
                    // save.
                    GameController.Instance.PlayStats.shields = SaveManager.Instance.GetPlayerNextLevelShieldCount();
                    SaveManager.Instance.ClearPlayerNextLevelShieldCount();
                    GameObject shieldIconObject = shield.transform.parent.gameObject;
                    shieldIconObject.SetActive(true);
                    shield.text = GameController.Instance.PlayStats.shields.ToString();
    }
            }else{
                shieldPanel.SetActive(false);
                OnThreeShield();
            }
            coinsProgress.SetActive (true);
            playButton.Show ();
            nowCollectedCoins.gameObject.SetActive(false);
        } else if (GameController.Instance.IsDailyChallenge)
        {
            coinsProgress.SetActive (true);
            nowCollectedCoins.gameObject.SetActive(true);
            // Daily challenges have no shield shop: only carried-over daily shields are applied,
            // and they are used up the same way as on normal stages.
            if (SaveManager.Instance.GetPlayerNextLevelDailyShieldCount() > 0)
            {
                GameController.Instance.PlayStats.shields = SaveManager.Instance.GetPlayerNextLevelDailyShieldCount();
                SaveManager.Instance.ClearPlayerNextLevelDailyShieldCount();
                GameObject shieldIconObject = shield.transform.parent.gameObject;
                shieldIconObject.SetActive(true);
                shield.text = GameController.Instance.PlayStats.shields.ToString();
            }
        } else if (GameController.Instance.IsTutorial) 
        {
            tutorialMessage.gameObject.SetActive (true);
            // Controller help is shown only on PC and only for tutorial sections up to 2.
            if(GameController.Instance.tutorialData.sectionNumber <=2)
            {
                if(PlatformChecker.PlatformType == PlatformTypes.PC)
                {
                    tutorialControllerHelp.SetActive(true);
                }
            }
            coinsProgress.SetActive (false);
            dailyProgress.gameObject.SetActive (false);
            nowCollectedCoins.gameObject.SetActive(false);
        }
        needTapIndicator = SaveManager.Instance.TapIndicator;
    }  
    //------------------------------------------------------

    // Catching Events
    void OnPlayStatsChanged ()
    {
        Refresh ();
    }

    void OnLaneChange (LaneType laneType)
    {
        UpdateDifficultyArrow (laneType);
    }

    void OnGameEnded (bool success)
    {
        // Ending the run stops any running coroutine, such as a pending shield icon hide or the
        // delayed play button; a successful run fills the progress display to 1.
        ScreenTransition.Instance.HideImmediate (0);
        StopAllCoroutines ();
        if (success) {
            dailyProgress.SetProgress (1f);
        }
    }

    void OnGameStarted ()
    {
        stageInfo.Hide ();
        menuButton.Hide ();
        pib.gameObject.SetActive (true);

        playButton.Hide ();
        // Clearing the selected UI object leaves no button selected once play starts.
        EventSystem.current.SetSelectedGameObject (null);
        // A daily challenge announces its fixed difficulty, and falls back to Hard for any other
        // value; other modes announce the lane at the ball's current height.
        if (GameController.Instance.IsDailyChallenge)
        {
            switch (GameController.Instance.dailyChallengeData.difficulty)
            {
                case DailyChallengeDifficulty.Easy:
                    UpdateDifficultyArrow (LaneType.Easy);
                    break;
                case DailyChallengeDifficulty.Medium:
                    UpdateDifficultyArrow (LaneType.Medium);
                    break;
                case DailyChallengeDifficulty.Hard:
                    UpdateDifficultyArrow (LaneType.Hard);
                    break;
                default:
                    UpdateDifficultyArrow (LaneType.Hard);
                    break;
            }
        } else
        {
            UpdateDifficultyArrow (LaneCalculator.GetDifficultyForHeight (GameController.Instance.ballController.ball.GetPosition ().height, ConfigDatabase.Instance.levelConfig));
        }
    }

    void OnShieldPackSelection (ShieldToggleGraphics shieldPack)
    {
        int shieldValue = shieldPack.shieldValue;
        int coinValue = shieldPack.coinValue;

        GameObject shieldIconObject = shield.transform.parent.gameObject;

        // Turning a pack on sets the current and bought shields and takes its price off the
        // displayed balance only; turning it off puts the price back and hides the icon, so
        // nothing is charged on play. E.g. 500 coins with a 100 coin pack shows 400, then 500
        // again.
        if (shieldPack.toggle.isOn)
        {
            shieldIconObject.SetActive(true);
            shield.text = shieldValue.ToString();
            GameController.Instance.PlayStats.shields = shieldValue;
            GameController.Instance.PlayStats.shieldsBought = shieldValue;
            totalCoins -= coinValue;
            currentSelectedShieldCoinValue = coinValue;
        }
        else
        {
            shieldIconObject.SetActive(false);
            shield.text = "0";
            GameController.Instance.PlayStats.shields = 0;
            totalCoins += coinValue;
        }

        RefreshCoinsDisplayOnly();
    }

    public void OnRefreshShieldCounter()
    {
        // Runs when the shield count changes during play: any non-negative count updates the label
        // and raises onShieldUsed.
        int shCount = GameController.Instance.PlayStats.shields;

        if (shCount >= 0)
        {
            shield.text = shCount.ToString();
            GameController.Instance.onShieldUsed();

            if (shCount == 0)
            {
                // At 0 the label shows "0" for one second before the icon hides.
                StartCoroutine(WaitAndDeactivate(1f, shield.transform.parent.gameObject));
            }
        }
    }

    // Button Callbacks
    //-----------------------------------------------------
    public void ButtonPlayGame ()
    {
        // Pressing play does nothing while the normal-stage view is still sliding or the
        // not-enough-coins popup is open.
        if(GameController.Instance.IsNormalStage && RiseUp.instance.IsSliding){
            return;
        }
        
        if (NotEnoughCoinsPopup.isNotEnoughOpen)
        {
            return;
        }
        inputBlockerForShields.SetActive(true);
        if (GameController.Instance.IsNormalStage)
        {
            Animator.SetBool ("Open", false);
            Animator.Play ("Closed", 0, 0);
        }
        bigPlayBtn.SetActive(false);
        // After this, the play button no longer responds to clicks.
        playButtonButton.enabled = false;

        // A visible shield icon means shields are selected, so their remembered price is taken
        // from the saved coins now; the earlier deduction changed only the display.
        if (shield.transform.parent.gameObject.activeSelf)
        {
            SaveManager.Instance.ReduceCoins(currentSelectedShieldCoinValue);
        }

        // The toggles stay locked until the next OnEnable.
        shields.ForEach(t => t.interactable = false);

        menuButton.Hide ();
        if(GameController.Instance.IsNormalStage){
            // A normal stage is recorded as last played before the game starts.
            SaveManager.Instance.SetLastPlayedStage(GameController.Instance.stageData.levelPackNumber, GameController.Instance.stageData.levelNumber);
        }
        playButton.Hide ();

        GameController.Instance.StartGame ();
    }

    /// <summary>
    /// Grants one shield at no cost: clearing the remembered price makes play deduct 0 coins.
    /// </summary>
    public void OneShield()
    {
        GameObject shieldIconObject = shield.transform.parent.gameObject;

        shieldIconObject.SetActive(true);
        shield.text = "1";
        GameController.Instance.PlayStats.shields = 1;
        GameController.Instance.PlayStats.shieldsBought = 1;
        currentSelectedShieldCoinValue = 0;
    }

    /// <summary>
    /// Grants three shields in the permanent-shield case of OnGameInitialized.
    /// </summary>
    private void OnThreeShield()
    {
        GameObject shieldIconObject = shield.transform.parent.gameObject;

        shieldIconObject.SetActive(true);
        shield.text = "3";
        GameController.Instance.PlayStats.shields = 3;
        GameController.Instance.PlayStats.shieldsBought = 3;
    }

    private IEnumerator EnablePlayAfter(float v)
    {
        yield return new WaitForSeconds(v);
        bigPlayBtn.SetActive(true);
    }

    IEnumerator WaitAndDeactivate(float duration, GameObject obj)
    {
        yield return new WaitForSeconds(duration);
        obj.SetActive(false);
    }

    void UpdateDifficultyArrow (LaneType laneType)
    {
        // Repeated lane changes to a type already announced return here without showing anything.
        if (previouslaneDifficulties.Contains (laneType)) {
            return;
        }

        previouslaneDifficulties.Add (laneType);

        string diffString = string.Empty;
        // The color comes from the lane type; an unknown type gets the Easy label.
        Color colorAccent = Database.Instance.GetColor(LaneCalculator.GetColorForLaneType(laneType));

        switch (laneType) {
            case LaneType.Easy:
                diffString = easyString;
                break;
            case LaneType.Medium:
                diffString = mediumString;
                break;
            case LaneType.Hard:
                diffString = hardString;
                break;
            case LaneType.Bonus:
                diffString = bonusString;
                break;          
            default:
                diffString = easyString;
                break;
        }

        difficutlyArrow.ShowDifficulty (diffString, colorAccent);
        // The skin arrow is checked again with every new difficulty announcement.
        ShowSkinSkillArrow();
    }
    private void ShowSkinSkillArrow(){
        // Only the GodOfWealth character gets the extra arrow, with a fixed text and a fixed
        // color.
        if(SaveManager.Instance.GetUsedCharacter()== CharacterId.GodOfWealth){
            skinSkillArrow.ShowDifficulty("金币加成15%", new Color32(0xCE, 0x61, 0xC7, 0xFF));
        }
    }
    public void ButtonPausePressed ()
    {
        GameController.Instance.PauseGame();
    }

    /// <summary>
    /// Does the same coin charge, toggle lock and last-played save as ButtonPlayGame, but closes
    /// the panel without starting the game.
    /// </summary>
    public void ButtonHidePanelBeforePlay ()
    {
        if (NotEnoughCoinsPopup.isNotEnoughOpen)
        {
            return;
        }

        if (shield.transform.parent.gameObject.activeSelf)
        {
            SaveManager.Instance.ReduceCoins(currentSelectedShieldCoinValue);
        }

        shields.ForEach(t => t.interactable = false);
        menuButton.Hide ();

        Animator.SetBool ("Open", false);

        if(GameController.Instance.IsNormalStage){
            SaveManager.Instance.SetLastPlayedStage(GameController.Instance.stageData.levelPackNumber, GameController.Instance.stageData.levelNumber);
        }
        playButton.Hide ();
    }

    private IEnumerator PlayAfter(float s)
    {
        yield return new WaitForSeconds(s);
        GameController.Instance.StartGame();
    }

    public List<Toggle> shields = new List<Toggle>();

    public void ButtonReturnToMainMenu ()
    {
        // Input is turned off and the screen covered first; the view slides down only if no run is
        // in progress.
        GameController.Instance.inputController.inputEnaled = false;
        ScreenTransition.Instance.Cover (0);
        bigPlayBtn.SetActive(false);
        if (GameController.Instance.state != GameState.Playing)
        {
            RiseUp.instance.SlideDown();
        }

        OnWillClose ();
        StartCoroutine (ButtonReturnToMainMenuAfter (.5f));
    }

    private IEnumerator ButtonReturnToMainMenuAfter(float seconds)
    {
        // This part runs synchronously inside StartCoroutine: outside a run it asks GameController
        // to return to the menu, and during a run it kills the ball and stops here.
        if (GameController.Instance.state != GameState.Playing) {
            GameController.Instance.ReturnToMainMenu (false);
        }
        Logger.Log("yield break előtt");
        if (GameController.Instance.state == GameState.Playing)
        {
            GameController.Instance.KillBall();
            Logger.Log("volt yield break");
            yield break;
        }
        Logger.Log("Animator normalized time: " + Animator.GetCurrentAnimatorStateInfo(0).normalizedTime, "ff00ff");
        // First waits while the animator's current state is already past its end (normalized time
        // above 1), that is until a new state starts; then waits until that state has played
        // through before activating the loaded level.
        while(Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
        {
            yield return null;
        }
        while (true)
        {
            Logger.Log("Animator normalized time: " + Animator.GetCurrentAnimatorStateInfo(0).normalizedTime, "0000ff");
            if (Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
            {
                break;
            }
            yield return null;
        }
        SceneLoader.ActivateLevel();
    }

    public void ButtonMusicSelectPressed()
    {
        // If music selection does not begin, OnClosedEvent is called one frame later.
        if (!GameController.Instance.BeginMusicSelect())
        {
            StartCoroutine(OnClosedEventForSoundCoroutine());
        }
    }

    private IEnumerator OnClosedEventForSoundCoroutine()
    {
        yield return null;
        OnClosedEvent();
    }

    //-----------------------------------------------------


    // Refresh Internal
    //---------------------------------------------------
    void Refresh ()
    {
        // Progress is a 0–1 fraction shown as a rounded percentage, e.g. 0.456 becomes 46%.
        int percent = Mathf.RoundToInt (GameController.Instance.PlayStats.progress * 100);
        percentText.text = percent + "%";

        RefreshPercentageProgress ();
        RefreshPercentageColor ();
    }

    void RefreshCoinsDisplayOnly ()
    {
        // Shows the local balance, which includes any shield price not yet charged to the save.
        coinsText.text = totalCoins.ToString ();
    }

    void RefreshPercentageColor ()
    {
        // Normal stages are colored by the band at the ball's height, and daily challenges by the
        // challenge difficulty, with Hard for unknown values; tutorials keep their current color.
        if (GameController.Instance.IsNormalStage) {
            int currentHeight = GameController.Instance.ballController.ball.GetPosition ().height;
            dailyProgress.SetColor (Database.Instance.GetColor (LaneCalculator.GetColorForHeight (currentHeight, ConfigDatabase.Instance.levelConfig)));
        } else if (GameController.Instance.IsDailyChallenge) {
            ColorType colorType = ColorType.TileEasy;

            switch (GameController.Instance.dailyChallengeData.difficulty) {
                case DailyChallengeDifficulty.Easy:
                    colorType = ColorType.TileEasy;
                    break;
                case DailyChallengeDifficulty.Medium:
                    colorType = ColorType.TileMedium;
                    break;
                case DailyChallengeDifficulty.Hard:
                    colorType = ColorType.TileHard;
                    break;
                default:
                    colorType = ColorType.TileHard;
                    break;
            }

            dailyProgress.SetColor (Database.Instance.GetColor (colorType));
        }
    }

    void RefreshPercentageProgress ()
    {
        dailyProgress.SetProgress (GameController.Instance.PlayStats.progress);
    }

    void ShowStageInfo ()
    {
        //StageInfo
        int stagesInPack = ConfigDatabase.Instance.stagesInPack;
        if (GameController.Instance.IsNormalStage) {
            int packNum = GameController.Instance.stageData.levelPackNumber;
            // Stage numbers count across packs from 1, e.g. 10 stages per pack, pack 2 and level 3
            // give 2*10+3+1 = 24; tries add 1 to the saved count, so the first attempt shows as 1.
            int stageNum = packNum * stagesInPack + GameController.Instance.stageData.levelNumber + 1;
            int tries = SaveManager.Instance.GetLevelProgress(packNum, GameController.Instance.stageData.levelNumber).tries + 1;
            this.stageInfo.ShowForStage (packNum, stageNum, tries);
        } else if (GameController.Instance.IsDailyChallenge) {
            // Daily challenges show no pack or stage number, only the attempt count.
            int tries = SaveManager.Instance.GetDailyChallengeProgress ().tries + 1;
            this.stageInfo.ShowForDaily (tries);
        } else if (GameController.Instance.IsTutorial) 
        {
        }
    }

    public void ShowTutorialStageInfo(string message)
    {
        this.stageInfo.ShowForTutorial(message);
    }

    // Public Functions
    //---------------------------------------------------
    public void SetTutorialMessage (string message)
    {
        tutorialMessage.message.text = message;
    }

    public void InputOccured (InputEventType inputType)
    {
        // Tap feedback appears only during a run, only when the tap indicator setting is on, and
        // only on a press.
        if (GameController.Instance.state != GameState.Playing)
            return;
        else {
            if (!needTapIndicator) {
                return;
            }
            if (inputType == InputEventType.InputDown) {

                float beatTime = GameController.Instance.ballController.BeatTime;
                float jumpTime = GameController.Instance.ballController.JumpTime;
                float epsilon = GameController.Instance.ballController.Epsilon;

                // A press is on time when the beat and jump times differ by less than epsilon,
                // e.g. 1.00 and 1.04 with epsilon 0.05 is on time.
                bool onTime = (Mathf.Abs (beatTime - jumpTime) < epsilon);

                Color color = Color.red;

                if (onTime) {
                    color = Color.green;
                }
                tapCircle.gameObject.SetActive (true);
                Vector3 inputPos = Input.mousePosition;
                Vector2 posInRect;
                // The mouse position is converted into the canvas's local space with the canvas
                // camera, so the circle is placed where the tap landed; a late press plays red and
                // enlarged, an on-time press green at normal size.
                RectTransformUtility.ScreenPointToLocalPointInRectangle (canvas.transform as RectTransform, inputPos, canvas.worldCamera, out posInRect);
                tapCircle.transform.localPosition = posInRect;
                tapCircle.Play (color, !onTime);

            }

        }
    }
    //---------------------------------------------------
}
