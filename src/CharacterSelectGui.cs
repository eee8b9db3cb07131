/*
 * Drives a character-selection menu built on a snapping scroll list: it builds one SampleCharacter
 * per roster entry, keeps the name, price and buy-button labels in step with the scrolled item,
 * and runs timed enter and exit animations. The roster order always comes from
 * CorrectGetAllCharacters_byChineseZodiac, so characterList, the scroll-snap pages and every index
 * lookup share one ordering. Opening the panel sets the Begin state and refreshes the list, and
 * ActiveScrollBar later unlocks scrolling and returns to the idle state. Purchases go through coin
 * checks in Buy, store product requests, or rewarded video, and each writes ownership and the used
 * character to SaveManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class CharacterSelectGui : MenuPanel {
    public Text characterNameText;
    private CharacterTextSwitchToChineese chineese;
    public Text buyButtonText;
    public Text characterPriceText;
    public Image characterPriceImage;
    public Image removeAdsImage;
    public ScrollRect scrollRect;
    public SampleCharacter sampleCharacterPrefab;
    public ScrollRectSnap scrollRectSnapComponent;
    public CharacterSelectMachine sampleStartMashine;
    public Button skipAnimationButton;
    public Animator gridAnimator;
    public List<Button> controlButtons;
    public Button buyButton;
    public Button buyWithVideo;
    public GameObject withNewMusic;

    /// <summary>
    /// Keyed by the product name returned from the store plugin, while Scrolling looks entries up
    /// by the character id string, so a price shows only when those two strings match.
    /// </summary>
    Dictionary<string, string> characterPrices = new Dictionary<string, string>();
    private string stopSellStr = "暂不出售";

    /// <summary>
    /// Static events start as empty delegates so they can be invoked without a null check even when
    /// nothing has subscribed.
    /// </summary>
    public static System.Action onStartMachineCreateCharacter = delegate { };
    public static System.Action onStartMachineDestroyCharacter = delegate { };
    public static System.Action<CharacterId> onCreatedCharacter = delegate { };
    public static System.Action onSkipAnimations = delegate { };

    /// <summary>
    /// Opens messagePopup1 on the popup layer with an empty options table and no delay.
    /// </summary>
    void No_dog() {
        Hashtable options = new Hashtable();
        MenuSystem.popupLayer.OpenPanel(messagePopup1, options, 0.0f);
    }


    /// <summary>
    /// Opens messagePopup2 the same way No_dog opens messagePopup1.
    /// </summary>
    void Have_dog() {
        Hashtable options = new Hashtable();
        MenuSystem.popupLayer.OpenPanel(messagePopup2, options, 0.0f);
    }

    /// <summary>
    /// Begin covers the entry animation, End the exit animation, and None the idle state in which
    /// scrolling and buying are available.
    /// </summary>
    private enum AnimationState {
        None, Begin, End
    }
    private Animator guiAnimator;
    private List<SampleCharacter> characterList;
    private AnimationState animationType = AnimationState.None;
    /// <summary>
    /// Index into characterList of the item currently centred by the scroll snap.
    /// </summary>
    private int selectedCharacter = 0;
    /// <summary>
    /// Passed to Selected when a scroll ends, so items are only highlighted after ActiveScrollBar
    /// has set it to true.
    /// </summary>
    private bool selectedEffect;
    private bool isPricesDownloading = false;
    /// <summary>
    /// When it holds an id, that purchase starts as soon as the price request returns;
    /// InitiatePurchase clears it.
    /// </summary>
    private CharacterId? pendingPurchase = null;

    public static CharacterSelectGui instance;
    public bool disableChineseZodiac = false;
    public MenuPanel messagePopup1;
    public MenuPanel messagePopup2;
    public MenuPanel backPanel;
    public MenuPanel slotmachineCoinPopup;
    /// <summary>
    /// Publishes the singleton and caches the animator and the name-text helper before any Start
    /// runs.
    /// </summary>
    void Awake() {
        instance = this;
        guiAnimator = GetComponent<Animator>();
        chineese = characterNameText.GetComponent<CharacterTextSwitchToChineese>();
    }

    /// <summary>
    /// The scroll-snap events run in order: StarScrolling unhighlights the old item, Scrolling
    /// rewrites the labels while moving, EndScrolling highlights the final item and rewrites the
    /// labels once more.
    /// </summary>
    void Start() {
        sampleStartMashine.gameObject.SetActive(false);

        scrollRectSnapComponent.StartScrollingEvent += StarScrolling;
        scrollRectSnapComponent.ScrollingEvent += Scrolling;
        scrollRectSnapComponent.EndScrollingEvent += EndScrolling;
        StartCoroutine(Initializer());
    }

    /// <summary>
    /// Keeps the skip button's visibility tied to animationType: visible while any animation state
    /// is set, hidden when idle.
    /// </summary>
    void Update() {
        if (animationType == AnimationState.None && skipAnimationButton.gameObject.activeSelf) {
            skipAnimationButton.gameObject.SetActive(false);
        } else if (animationType != AnimationState.None && !skipAnimationButton.gameObject.activeSelf) {
            skipAnimationButton.gameObject.SetActive(true);
        }
    }

    private void StarScrolling(int index) {
        characterList[index].Selected(false);
    }

    /// <summary>
    /// Rebuilds the labels for the item at index. Owned characters show the localized Select text
    /// with the price badge hidden. For unowned ones, zodiac entries and GodOfWealth get
    /// stopSellStr, SantaClaus gets "500金币" and all others "200金币"; Buy later parses the leading
    /// digits of these labels as the coin price.
    /// </summary>
    private void Scrolling(int index) {
        characterNameText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Character.Name." + characterList[index].id.ToString());
        withNewMusic.SetActive(Database.Instance.GetBallPrefab(characterList[index].id).zodiac);
        bool isOnlyVideoAd = Database.Instance.GetBallPrefab(characterList[index].id).onlyVideoAd;

        chineese.UpdateName(characterList[index].id);

        selectedCharacter = index;
        buyButton.gameObject.SetActive(true);
        buyWithVideo.gameObject.SetActive(false);

        if (SaveManager.Instance.HasOwnedCharacter(characterList[index].id))
        {
            buyButtonText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Characterselect.Button.Select");
            characterPriceImage.gameObject.SetActive(false);

            if (removeAdsImage != null)
            {
                removeAdsImage.gameObject.SetActive(false);
            }
        }
        else
        {
            if (Database.Instance.GetCharacterconfigById(characterList[index].id).zodiac || characterList[index].id == CharacterId.GodOfWealth)
            {
                if (SaveManager.Instance.HasOwnedCharacter(characterList[index].id))
                {
                    buyButtonText.text = "选择";
                }
                else
                {
                    buyButtonText.text = stopSellStr;
                }

            }
            else if (characterList[index].id == CharacterId.SantaClaus)
            {
                buyButtonText.text = "500金币";
            }
            else
            {
                buyButtonText.text = "200金币";
            } 
            if (SaveManager.Instance.IsBonusRemoveAdsGiven() || SaveManager.Instance.IsRemoveAdsPurchased() || ConfigDatabase.Instance.featureConfig.noAdsNoRateNoMoreGames)
            {
                if (removeAdsImage != null)
                {
                    removeAdsImage.gameObject.SetActive(false);
                }
            }

            // The price badge appears only once LoadCharacterPrices has stored a price for this
            // id.
            if (characterPrices.ContainsKey(characterList[index].id.ToString()))
            {
                characterPriceImage.gameObject.SetActive(true);
                characterPriceText.text = characterPrices[characterList[index].id.ToString()];
            }
            else
            {
                characterPriceImage.gameObject.SetActive(false);
            }

            // With in-app purchases turned off in the feature config, the buy button stays hidden
            // for characters that are not owned.
            if (ConfigDatabase.Instance.featureConfig.noInAppPurchases)
            {
                buyButton.gameObject.SetActive(false);
              
            }
        }
    }

    private void EndScrolling(int index) {
        characterList[index].Selected(selectedEffect);
        Scrolling(index);
    }

    /// <summary>
    /// Resets the selection to the used character and enters Begin. It also dims unowned samples to
    /// half alpha and hides the name while locking scrolling, which ActiveScrollBar undoes after
    /// the delay started by RefreshGUI.
    /// </summary>
    public override void OnOpened(Hashtable data) {
        base.OnOpened(data);
        selectedCharacter = GetUsedCharacterIndex();
        animationType = AnimationState.Begin;

        if (characterList != null) {
            foreach (SampleCharacter character in characterList) {
                character.SetAlpha(SaveManager.Instance.HasOwnedCharacter(character.id) ? 1f : 0.5f);
            }
        }
        
        characterNameText.gameObject.SetActive(false);
        scrollRect.enabled = false;
        RefreshGUI();

        // Load character prices
        LoadCharacterPrices();

        AchievementController.CheckForCharacterAcquisitionAchievements();
        AnalyticsManager.LogEvent("characterSelectPressed");
    }

    /// <summary>
    /// Finds the roster position of id by walking the same ordering as characterList, then snaps
    /// there with the usual deselect/select pair of calls.
    /// </summary>
    private void OnSelected(CharacterId id) {
        int index = 0;
        foreach (Database.CharacterEntry character in CorrectGetAllCharacters_byChineseZodiac()) {
            if (character.id == id) {
                break;
            }

            index++;
        }
        StarScrolling(scrollRectSnapComponent.Target);
        scrollRectSnapComponent.SetSelectedID(index);
        EndScrolling(scrollRectSnapComponent.Target);

        // Change selectonUp to always point to selected character
        foreach (Button button in controlButtons) {
            Navigation navigation = new Navigation {
                mode = Navigation.Mode.Explicit,
                selectOnRight = button.navigation.selectOnRight,
                selectOnLeft = button.navigation.selectOnLeft,
                selectOnUp = characterList[index].gameObject.GetComponent<Selectable>()
            };
            button.navigation = navigation;
        }
    }

    void LoadCharacterPrices() {
        if (characterPrices.Count > 0) {
            return;
        }

        // Sized one less than the roster because the Normal entry gets no product id; for example,
        // 10 roster entries give 9 ids.
        string[] productIds = new string[CorrectGetAllCharacters_byChineseZodiac().Length-1];
        int i = 0;
        foreach (Database.CharacterEntry character in CorrectGetAllCharacters_byChineseZodiac()) {
            if (character.id == CharacterId.Normal)
                continue;

            productIds[i] = character.id.ToString();
            i++;
        }
        isPricesDownloading = true;

        // The callback runs when the store replies; successful results add one price string per
        // product name, and duplicate names keep the first price.
        PluginManager.Instance.Microtransactions.RequestProductData(productIds, (Microtransactions.ProductDataResult productResult) => {
            isPricesDownloading = false;

            if (productResult.success) {
                foreach (ProductData product in productResult.result) {
                    Logger.Log("prodID: "+product.ProductId);
                    string productName = PluginManager.Instance.Microtransactions.GetProductName(product.ProductId);
                    string localisedPriceWithCurrency = product.FormattedPrice;
                    if (!characterPrices.ContainsKey(productName)) {
                        characterPrices.Add(productName, localisedPriceWithCurrency);
                    }
                }
            }

            // if we are waiting to purchase do it now
            if (pendingPurchase != null) {
                InitiatePurchase(pendingPurchase.Value);
            }
        });
    }

    /// <summary>
    /// Polls once per frame until Database.Instance exists, then builds the list a single time,
    /// since the characterList null check stops a second build.
    /// </summary>
    IEnumerator Initializer() {
        while (true) {
            if (Database.Instance != null && characterList == null) {
                LoadAllCharacter();
                StartCoroutine(GoToUsedCharacter());
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Waits one frame, then snaps the scroll view to the used character: it unhighlights the
    /// current target, moves the snap, and highlights and relabels through EndScrolling.
    /// </summary>
    IEnumerator GoToUsedCharacter() {
        yield return null;
        StarScrolling(scrollRectSnapComponent.Target);
        scrollRectSnapComponent.SetSelectedID(GetUsedCharacterIndex());
        EndScrolling(scrollRectSnapComponent.Target);
    }
    /// <summary>
    /// Creates one sample per roster entry in roster order, then enables the snap component, whose
    /// screens count was raised once per sample by AddCharacter.
    /// </summary>
    private void LoadAllCharacter() {
        characterList = new List<SampleCharacter>();

        foreach (Database.CharacterEntry character in CorrectGetAllCharacters_byChineseZodiac()) {
            AddCharacter(character.character.spriteResourceName, character.id);
        }
        scrollRectSnapComponent.enabled = true;
        
        // The template is deactivated only after every clone has been made from it, so the clones
        // start active.
        sampleCharacterPrefab.gameObject.SetActive(false);
        RefreshGUI();
    }

    /// <summary>
    /// Clones the template under the template's own parent and names it after the id. Cap colour
    /// and alpha come from the saved ownership and used-character state; the clone is added
    /// unhighlighted, and the snap gains one page for it.
    /// </summary>
    private void AddCharacter(string spriteName, CharacterId id) {
        CharacterConfig prefab = Database.Instance.GetBallPrefab(id);

        SampleCharacter sample = Instantiate(sampleCharacterPrefab);
        sample.transform.SetParent(sampleCharacterPrefab.transform.parent);
        sample.gameObject.name = id.ToString();
        sample.SetBallSprite(spriteName, id);
        sample.SetCapColor(SaveManager.Instance.HasOwnedCharacter(id), SaveManager.Instance.GetUsedCharacter() == id);
        sample.SetAlpha(SaveManager.Instance.HasOwnedCharacter(id) ? 1f : 0.5f);
        sample.Selected(false);
        characterList.Add(sample);

        // Only on ChromeCast does tapping a sample route to OnSelected.
        if(PlatformChecker.ValidPlatform(PlatformTypes.ChromeCast)) {
            sample.onSelected += OnSelected;
        }

        scrollRectSnapComponent.screens++;
    }

    /// <summary>
    /// Returns the roster position of the used character, or the roster length when it is not in
    /// the list; for example, 8 entries with no match return 8.
    /// </summary>
    private int GetUsedCharacterIndex() {
        int index = 0;
        foreach (Database.CharacterEntry character in CorrectGetAllCharacters_byChineseZodiac()) {
            if (character.id == SaveManager.Instance.GetUsedCharacter()) {
                return index;
            }

            index++;
        }

        return index;
    }
    /// <summary>
    /// When quickStart is set, every coroutine on this component is stopped first, including
    /// pending scroll or unlock routines. The jump back to the used character happens only after
    /// LoadAllCharacter has enabled the snap. The scroll unlock then follows after 1.5 seconds, or
    /// at once for a quick start.
    /// </summary>
    private void RefreshGUI(bool quickStart = false) {
        if (quickStart) {
            StopAllCoroutines();
        }

        if (scrollRectSnapComponent.enabled == true) {
            StartCoroutine(GoToUsedCharacter());

            Scrolling(scrollRectSnapComponent.Target);
        }
        onStartMachineCreateCharacter();

        RefreshCharacterColors(quickStart);
        StartCoroutine(ActiveScrollBar(!quickStart?1.5f: 0.0f));
    }

    /// <summary>
    /// Re-initializes every sample, and only the selected sample forwards the static
    /// onCreatedCharacter event; the others get a no-op handler.
    /// </summary>
    private void RefreshCharacterColors(bool quickStart) {
        if (characterList != null) {
            foreach (SampleCharacter character in characterList) {
                character.Initialize();
                character.onCreatedCharacter = characterList[selectedCharacter] == character ? onCreatedCharacter : (CharacterId id) => { };
                character.SetCapColor(SaveManager.Instance.HasOwnedCharacter(character.id), SaveManager.Instance.GetUsedCharacter() == character.id);
                character.StartBeginAnimation(!quickStart ? 0.0f : 0f);
                character.SetAlpha(SaveManager.Instance.HasOwnedCharacter(character.id) ? 1f : 0.5f);
            }
        }
    }

    /// <summary>
    /// Ends the entry phase: it re-enables scrolling, shows the name and turns on selectedEffect,
    /// then highlights the current item and returns to None, which lets Update hide the skip
    /// button.
    /// </summary>
    private IEnumerator ActiveScrollBar(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        scrollRect.enabled = true;
        characterNameText.gameObject.SetActive(selectedEffect = true);

        characterList[selectedCharacter].Selected(true);
        animationType = AnimationState.None;

        if (PlatformChecker.ValidPlatform(PlatformTypes.ChromeCast)) {
            // On ChromeCast, UI focus moves to the used character's sample.
            EventSystem.current.SetSelectedGameObject(characterList[GetUsedCharacterIndex()].gameObject);
        }
    }

    /// <summary>
    /// Exit sequence: after one frame it snaps back to the used character and locks scrolling. It
    /// hides the name and plays the selected sample's end animation, waits one second, fires
    /// onStartMachineDestroyCharacter, then hands over to EndAnimation.
    /// </summary>
    private IEnumerator StartEndAnimation(MenuPanel panel) {
        yield return null;
        StartCoroutine(GoToUsedCharacter());

        // Disable scrollrect
        scrollRect.enabled = false;

        // Hide Character's name
        characterNameText.gameObject.SetActive(false);

        // Highlight Selected Character
        characterList[selectedCharacter].StartEndAnimation();

        // Wait for zoom in animations start
        yield return new WaitForSeconds(1.0f);

        onStartMachineDestroyCharacter();

        yield return new WaitForSeconds(-3.0f);

        // End Characters selection process
        StartCoroutine(EndAnimation(panel));
    }

    /// <summary>
    /// Clears the highlight and selectedEffect, plays the close animations on the panel, the grid
    /// and every sample, then returns to None after 0.4 seconds and opens the target panel.
    /// </summary>
    private IEnumerator EndAnimation(MenuPanel panel) {
        characterList[selectedCharacter].Selected(selectedEffect = false);

        characterNameText.gameObject.SetActive(false);

        //Animate GUI out
        guiAnimator.SetBool("Open", false);
        gridAnimator.SetTrigger("Out");
        foreach (SampleCharacter character in characterList) {
            character.ballAnimator.Play("ScaleDown");
        }

        yield return new WaitForSeconds(0.4f);
        animationType = AnimationState.None;

        // Transit to another panel
        ButtonOpenScreen(panel);
    }
    /// <summary>
    /// Starts the exit sequence only when the centred character is owned; otherwise the call does
    /// nothing.
    /// </summary>
    public void ButtonCheckedCharacterOpenScreenAndWaitAnimation(MenuPanel panel) {
        CharacterId selectedId = characterList[selectedCharacter].id;
        if (SaveManager.Instance.HasOwnedCharacter(selectedId)) {
            SkipAnimation(panel);
            animationType = AnimationState.End;
            StartCoroutine(StartEndAnimation(panel));
        }
    }

    public void ButtonOpenScreenAndWaitAnimation(MenuPanel panel) {
        SkipAnimation(panel);
        animationType = AnimationState.End;
        StartCoroutine(StartEndAnimation(panel));
    }

    public void BuySelectedCharacter() {

    }

    /// <summary>
    /// For an unowned character, a connectivity check runs behind the waiting blocker, and
    /// ownership plus the used-character setting are granted only when the rewarded video reports
    /// Completed. When offline, the no-connection dialog is shown. An owned character is simply
    /// made the used one and the caps are recoloured.
    /// </summary>
    public void BuySelectedCharacterWithVideo()
    {
     

            CharacterId selectedId = characterList[selectedCharacter].id;
            if (!SaveManager.Instance.HasOwnedCharacter(selectedId))
            {
                AnalyticsManager.LogEvent("tryToBuyCharacter", new Dictionary<string, string>{
                { "character", selectedId.ToString()}});

                WaitingBlocker.Instance.ShowWaitingBlocker();
                InternetChecker.Instance.IsConnected((connected) =>
                {
                    WaitingBlocker.Instance.HideWaitingBlocker();
                    if (connected)
                    {
                        AdvertManager.Instance.ShowRewardVideo((res,amount) =>
                        {                         
                            if (res == AdvertManager.VideoFinishedResult.Completed)
                            {
                                SaveManager.Instance.AddOwnedCharacter(selectedId);
                                SaveManager.Instance.SetUsedCharacter(selectedId);
                            }
                        });
                    }
                    else
                    {
                        MenuSystem.ShowNoConnectionDialog();
                        AnalyticsManager.LogEvent("NoInternetConnection");
                    }
                });
            }
            else
            {
                SaveManager.Instance.SetUsedCharacter(selectedId);
                RefreshCharacterColors(true);
                AnalyticsManager.LogEvent("CharacterSelected", "characterId", selectedId.ToString());
            }
    }
    /// <summary>
    /// Clears any queued purchase and shows the blocker, then asks the store plugin to buy the
    /// product named by the character id. The callback hides the blocker, records ownership, the
    /// used character and the bonus remove-ads flag, then refreshes with quickStart.
    /// </summary>
    public void InitiatePurchase(CharacterId characterId) {
       
        pendingPurchase = null;
        WaitingBlocker.Instance.ShowWaitingBlocker();
        PluginManager.Instance.Microtransactions.BuyProduct(
            characterId.ToString(),
            delegate (Microtransactions.BuyProductResult buyResult) {
                WaitingBlocker.Instance.HideWaitingBlocker();
                SaveManager.Instance.AddOwnedCharacter(characterId);
                SaveManager.Instance.SetUsedCharacter(characterId);
                SaveManager.Instance.SetBonusRemoveAdsGiven(true);
                Debug.Log("Purchase success!");
                AnalyticsManager.LogEvent("CharacterBuySucceeded", "characterId", characterId.ToString());
                RefreshGUI(true);
            }
        );
    }

    public void ButtonGoToSlotMachine() {
        AnalyticsManager.LogEvent("slotmachinePressed", new Dictionary<string, string>{
            { "location", "menu"}});
    }

    public void SkipAnimation(MenuPanel panel) {
    }

    public void QuickEndButton(MenuPanel panel) {
        StartCoroutine(EndAnimation(panel));
    }

    /// <summary>
    /// Decides what to do from the current button label, checking in order: the video label hands
    /// the id and ad type to Plugin_Miririo and stops; stopSellStr stops; any other label except
    /// Select and "限时免费" is read as a three-digit price.
    /// </summary>
    public void Buy() {
        Debug.Log("buyButtonText.text : " + buyButtonText.text);
        CharacterId selectedId = characterList[selectedCharacter].id;
        var coins = SaveManager.Instance.GetTotalCollectedCoins();
        var price = 0;

        if ( buyButtonText.text == "视频获取") {
                Plugin_Miririo.characterId = selectedId;
                Plugin_Miririo.adType = "character";
            return;
        }

        if (buyButtonText.text == stopSellStr) {
            return;
        }

        if (buyButtonText.text != SmartLocalization.LanguageManager.Instance.GetTextValue("Characterselect.Button.Select") &&
            buyButtonText.text != "限时免费")
        {
            // Reads the first three characters as the price, so "200金币" gives 200 and "500金币"
            // gives 500.
            price = int.Parse(buyButtonText.text.Substring(0, 3)) ;
        }

        if (buyButtonText.text == "限时免费")
        {
            price = 0;
        }       
       


        // Not enough coins opens the coin popup with the shortfall; for example, 120 coins against
        // a price of 200 passes a difference of 80.
        if (coins < price) {
            var difference = Mathf.Abs(coins - price);

            Hashtable options = new Hashtable();
            options.Add("difference", difference);
            MenuSystem.popupLayer.OpenPanel(slotmachineCoinPopup, options, 0.0f);
        }
        else
        {
            // With enough coins, an unowned character starts the store purchase and the coins are
            // deducted right after the request is sent; an owned one is just made the used
            // character.
            if (!SaveManager.Instance.HasOwnedCharacter(selectedId))
            {
                Debug.Log("===  去购买");
                InitiatePurchase(selectedId);
                SaveManager.Instance.ReduceCoins(price);

                if (selectedId == CharacterId.SantaClaus)
                {
                    Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_cn_snowSkin_buy.ToString(), "圣诞雪人皮肤商城购买人数", "无");
                }
            }
            else
            {
                Debug.Log("===  已拥有");
                SaveManager.Instance.SetUsedCharacter(selectedId);
                RefreshCharacterColors(true);
                AnalyticsManager.LogEvent("CharacterSelected", "characterId", selectedId.ToString());

                if (selectedId == CharacterId.SantaClaus)
                {
                    Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_cn_snowSkin_use.ToString(), "圣诞雪人皮肤使用人数", "无");
                }
                if (selectedId == CharacterId.GodOfWealth)
                {
                    Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_cn_godOfWealth_use.ToString(), "财神皮肤使用人数", "无");
                }
            }
        }

    }

    /// <summary>
    /// Adds every listed character to the owned set, skipping those already owned.
    /// </summary>
    public void BuyAll() {
        for (int i = 0; i < characterList.Count; i++ ) {
            CharacterId selectedId = characterList[i].id;
            if (!SaveManager.Instance.HasOwnedCharacter(selectedId)) {
                SaveManager.Instance.AddOwnedCharacter(selectedId);
            }
        }
    }

    /// <summary>
    /// Runs the same exit sequence as ButtonOpenScreenAndWaitAnimation, aimed at backPanel.
    /// </summary>
    public void Back() {
        Debug.Log("=== Action  Back()");
        SkipAnimation(backPanel);
        animationType = AnimationState.End;
        StartCoroutine(StartEndAnimation(backPanel));
    }

    /// <summary>
    /// Returns the database array itself when disableChineseZodiac is false, otherwise a new array
    /// without zodiac entries. Every index in this class relies on this order, so the flag must not
    /// change after the list is built.
    /// </summary>
    public Database.CharacterEntry[] CorrectGetAllCharacters_byChineseZodiac() {
        Database.CharacterEntry[] allCharacters = Database.Instance.GetAllCharacters();

        List<Database.CharacterEntry> withoutZodiac = new List<Database.CharacterEntry>();
        if (disableChineseZodiac) {
            for (int i = 0; i < allCharacters.Length; i++) {
                if (!allCharacters[i].character.zodiac)
                    withoutZodiac.Add(allCharacters[i]);
            }
        } else {
            return allCharacters;
        }

        return withoutZodiac.ToArray();
    }
}
