/*
 * Builds the menu, game and editor scenes in code, wiring each component's fields to the others.
 * Each builder creates a root object, adds screens, popups and controllers under it, links them,
 * then activates the root and opens the first panel. For the menu and game scenes, MenuRoot runs
 * first: it creates the screen and popup layers and every popup in PopupOrder's order, and later
 * steps fetch those shared popups through Popup<T> instead of making new ones. Child, Add, Screen
 * and Prefab are the small helpers the builders use to create objects. The static tables at the
 * end supply the prices, packs and sizes that the builders write into components.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes the start builds, as their scene files held them: the objects, the panels of the menu
/// layers and the links between them (the engine fills the other references). Each scene is built
/// inactive and then activated, so that every object exists before the first Awake.
/// </summary>
public partial class GameStart
{
    /// <summary>Where each popup stands in the popup layer's screenPrefabs (GamePopupStatus, CheckTutorialStatus and MainMenuGui open them by index).</summary>
    public static readonly Type[] PopupOrder =
    {
        typeof(MessagePopup), typeof(NotEnoughCoinsPopup), typeof(PackLockedPopup), typeof(PackUnlockedPopup),
        typeof(ComingSoonPopup), typeof(MessagePopup_1), typeof(MessagePopup_2), typeof(WaitingBlockerPopup),
        typeof(FreeRewardPopup), typeof(PaymentRewardPopup), typeof(PassTutorialPopup), typeof(BlindPopup),
        typeof(ActivityIntroductionPopup), typeof(WaitAdBlocker),
    };

    /// <summary>
    /// Pairs each scene id with the method that builds it; the editor is registered under the
    /// literal 5, which BuildEditorScene's summary calls scene 5.
    /// </summary>
    private static void RegisterScenes()
    {
        SceneManager.RegisterBuilder(GameController.MenuScene, BuildMenuScene);
        SceneManager.RegisterBuilder(GameController.GameScene, BuildGameScene);
        SceneManager.RegisterBuilder(5, BuildEditorScene);
    }

    /// <summary>The first scene: the main menu and the screens it opens.</summary>
    public static void BuildMenuScene()
    {
        // MenuRoot must come first, because every screen below is placed on its layers and
        // Popup<T> reads the popup layer it fills.
        MenuSystem menu = MenuRoot("Menu");
        GameObject root = menu.gameObject;
        PanelManager gui = menu.guiLayer;

        MainMenuGui main = Screen<MainMenuGui>(gui, "MainMenu");
        LevelSelectGui levelSelect = BuildLevelSelect(menu);
        StoreGui store = BuildStore(menu);
        // The character select screen is not stored on main; it links back to main through its own
        // backPanel.
        BuildCharacterSelect(menu, main);
        DifficutlySelectGui difficultySelect = BuildDifficultySelect(gui);
        GiftGui gift = Screen<GiftGui>(gui, "Gift");
        GiftPackGui giftPack = BuildGiftPack(gui);
        OneArmGui oneArm = BuildOneArm(gui);
        SignInGui signIn = BuildSignIn(gui);
        ArtSignInGui artSignIn = BuildArtSignIn(gui);
        WatiGui wait = Screen<WatiGui>(gui, "Wait");
        Screen<CloudSaveGui>(gui, "CloudSave");
        Screen<LeaderboardGui>(gui, "Leaderboard");

        // Level select goes into two of main's fields and gift into three, so those fields all
        // refer to the same component.
        main.levelSelectPanel = levelSelect;
        main.levelSelectGui = levelSelect;
        main.difficultySelectGui = difficultySelect;
        main.shopPanel = store;
        main.giftPanel = gift;
        main.giftPanel_1 = gift;
        main.giftPanel_2 = gift;
        main.lotteryPanel = oneArm;
        main.giftPackPanel = giftPack;
        main.oneArmPanel = oneArm;
        main.waitPanel = wait;
        main.signInPanel = signIn;
        main.artSignInPanel = artSignIn;
        // The wait screen points back at main, so the two refer to each other.
        wait.mainMenu = main;

        // Tutorial checks open popups by index on the popup layer, so they get the layer itself
        // rather than a popup.
        Add<CheckTutorialStatus>(root, "CheckTutorialStatus").panelManager = menu.popupLayer;
        BuildDailyChallengeSetup(root);
        Add<DebugOptionsGui>(root, "DebugOptions");
        Add<DebugVoiceMakerGui>(root, "DebugVoiceMaker");

        // Activation runs every Awake, so registering the back button and opening the first panel
        // come after it.
        root.SetActive(true);
        InputController.Instance.AddInputListener(main.backButton);
        Hashtable data = SceneLoader.Data;
        gui.OpenPanel(main, data);
        // Equals(object, object) tolerates a missing key: the Hashtable gives null, and
        // Equals(null, true) is false. Only a boxed true opens the store over the main menu.
        if (data != null && Equals(data["openShop"], true))
        {
            gui.OpenPanel(store);
        }
    }

    private static LevelSelectGui BuildLevelSelect(MenuSystem menu)
    {
        LevelSelectGui levelSelect = Screen<LevelSelectGui>(menu.guiLayer, "LevelSelect");
        levelSelect.gameObject.AddComponent<AudioSource>();
        levelSelect.levelGrid = Add<LevelGrid>(levelSelect.gameObject, "LevelGrid");
        // The button prefab comes from Prefab, so it is a separate, unparented object rather than
        // a child of the screen like the grid.
        levelSelect.levelGrid.levelButtonprefab = Prefab<LevelButton>("LevelButton");
        levelSelect.levelGrid.levelButtonprefab.gameObject.AddComponent<Button>();
        // Both popups are the shared instances from the popup layer, not new objects.
        levelSelect.levelpackLockedPopup = Popup<PackLockedPopup>(menu);
        levelSelect.comingSoonPopup = Popup<ComingSoonPopup>(menu);
        return levelSelect;
    }

    private static StoreGui BuildStore(MenuSystem menu)
    {
        StoreGui store = Screen<StoreGui>(menu.guiLayer, "Store");
        // The store shares the menu's single message popup, which MenuRoot built with its two
        // buttons.
        store.messagePopup = menu.messagePopup;
        store.packUnlockedPopup = Popup<PackUnlockedPopup>(menu);
        store.storeScroll = Add<ScrollRect>(store.gameObject, "Scroll");
        ScrollViewGradient fade = store.storeScroll.gameObject.AddComponent<ScrollViewGradient>();
        // The fade area is a 200 by 200 rect centred on the origin, and the fade uses its own
        // transform (the Scroll object) as its parent.
        fade.area = new Rect(-100f, -100f, 200f, 200f);
        fade.parent = fade.transform;
        fade.isVerticalEnabled = true;
        // The chained assignment stores one Gradient object in both fields: alpha 1 at the bottom
        // and 0 at the top. The move gradient is clear at both edges, and the bottom gradient is
        // the reverse of the top one.
        fade.gradientVerticalDisabled = fade.gradientVerticalTop = Fade(1f, 0f);
        fade.gradientVerticalMove = Fade(0f, 0f);
        fade.gradientVerticalBottom = Fade(0f, 1f);
        // Each change of scroll position is forwarded to the gradient.
        store.storeScroll.onValueChanged.AddListener(fade.OnScrollViewValueChanged);
        store.storeItemParent = store.storeScroll.transform;
        // Builds one prefab item per StoreProducts entry and passes its full price on, so the
        // discount details can be derived from it.
        store.storeItems = StoreProducts.Select(p => StoreItemPrefab(p.Key, p.Value)).ToArray();
        return store;
    }

    /// <summary>The character select screen; its snapping scroll starts disabled, until the characters are in it.</summary>
    private static void BuildCharacterSelect(MenuSystem menu, MainMenuGui main)
    {
        CharacterSelectGui characterSelect = Screen<CharacterSelectGui>(menu.guiLayer, "CharacterSelect");
        characterSelect.characterNameText = Add<Text>(characterSelect.gameObject, "Name");
        characterSelect.characterNameText.gameObject.AddComponent<CharacterTextSwitchToChineese>();
        // The snap component and the ScrollRect share the Characters object, and the sample
        // character is placed under it.
        characterSelect.scrollRectSnapComponent = Add<ScrollRectSnap>(characterSelect.gameObject, "Characters");
        characterSelect.scrollRect = characterSelect.scrollRectSnapComponent.gameObject.AddComponent<ScrollRect>();
        characterSelect.scrollRectSnapComponent.enabled = false;
        characterSelect.scrollRectSnapComponent.screens = 0;
        characterSelect.scrollRectSnapComponent.scrollSpeed = 100f;
        characterSelect.sampleCharacterPrefab = Add<SampleCharacter>(characterSelect.scrollRect.gameObject, "SampleCharacter");
        characterSelect.messagePopup1 = Popup<MessagePopup_1>(menu);
        characterSelect.messagePopup2 = Popup<MessagePopup_2>(menu);
        characterSelect.backPanel = main;
        // This is the same shared not-enough-coins popup that the results screen and the shield
        // packs use.
        characterSelect.slotmachineCoinPopup = Popup<NotEnoughCoinsPopup>(menu);
    }

    private static DifficutlySelectGui BuildDifficultySelect(PanelManager gui)
    {
        DifficutlySelectGui difficultySelect = Screen<DifficutlySelectGui>(gui, "DifficultySelect");
        difficultySelect.btnList = new List<DifficultyChangeButton>();
        // One button per difficulty, named and added in the order Easy, Medium, Hard, so btnList
        // index 0 is Easy and index 2 is Hard.
        foreach (DailyChallengeDifficulty difficulty in new[] { DailyChallengeDifficulty.Easy, DailyChallengeDifficulty.Medium, DailyChallengeDifficulty.Hard })
        {
            DifficultyChangeButton button = Add<DifficultyChangeButton>(difficultySelect.gameObject, difficulty.ToString());
            button.Difficulty = difficulty;
            button.SelectedBtn = button.gameObject.AddComponent<Button>();
            difficultySelect.btnList.Add(button);
        }
        return difficultySelect;
    }

    private static GiftPackGui BuildGiftPack(PanelManager gui)
    {
        GiftPackGui giftPack = Screen<GiftPackGui>(gui, "GiftPack");
        // Swapping the offer costs GiftPackSwapCost, which is 20 coins.
        giftPack.costCoinNum = GiftPackSwapCost;
        // ProductConfig is a ScriptableObject, so it is created with CreateInstance rather than
        // new.
        giftPack.data = ScriptableObject.CreateInstance<ProductConfig>();
        // Eight entries: three coin packs (1200, 800 and 400 coins at 30, 18 and 12) and five
        // entries whose coins are -1. Each description key is "GiftPack." plus the id, for example
        // GiftPack.svCoin1200.
        giftPack.data.productList = new List<ItemProduct>
        {
            GiftPackProduct("svCoin1200", 30f, 1200), GiftPackProduct("svCoin0800", 18f, 800), GiftPackProduct("svCoin0400", 12f, 400),
            GiftPackProduct("svBulb_0", 6f, -1), GiftPackProduct("svBurden_0", 6f, -1), GiftPackProduct("svPlazma_0", 6f, -1),
            GiftPackProduct("svSirius_0", 6f, -1), GiftPackProduct("svSpeedy_0", 6f, -1),
        };
        return giftPack;
    }

    /// <summary>
    /// The slot machine: its two spin buttons on the machine's body (hidden while spinning), and beside it
    /// a handler (shown while spinning) with three reels of six prizes.
    /// </summary>
    private static OneArmGui BuildOneArm(PanelManager gui)
    {
        OneArmGui oneArm = Screen<OneArmGui>(gui, "OneArm");
        OneArmMachine machine = oneArm.oneAramMachine = Add<OneArmMachine>(oneArm.gameObject, "Machine");
        // Body is a child of the machine and holds both spin buttons; the handler is its sibling
        // under the machine.
        oneArm.entityMachine = Child(machine.gameObject, "Body");
        machine.b0_btn = Add<Button>(oneArm.entityMachine, "FreeSpin");
        machine.b1_btn = Add<Button>(oneArm.entityMachine, "PaidSpin");
        machine.handler = Add<OneArmHandler>(machine.gameObject, "Handler");
        oneArm.handlerPanel = machine.handler.gameObject;
        // The handler refers back to its machine, while the machine holds it as handler.
        machine.handler.myMachine = machine;
        machine.handler.gain_btn = Add<Button>(machine.handler.gameObject, "Gain");
        machine.handler.stop_btn = Add<Button>(machine.handler.gameObject, "Stop");
        // Three reels of six prizes make 18 OneArmContent objects. The ids restart at 0 in each
        // reel, so Prize2 has id 2 in every reel.
        for (int reel = 0; reel < 3; reel++)
        {
            OneArmSlot slot = Add<OneArmSlot>(machine.handler.gameObject, "Reel" + reel);
            ((RectTransform)slot.transform).sizeDelta = new Vector2(100f, 300f);
            for (int prize = 0; prize < 6; prize++)
            {
                Add<OneArmContent>(slot.gameObject, "Prize" + prize).id = prize;
            }
        }
        // The handler is deactivated only after all its children exist, so it starts hidden with
        // its reels already in place.
        machine.handler.gameObject.SetActive(false);
        return oneArm;
    }

    /// <summary>The seven-day sign-in: a unit a day, its "got" tag hidden until signed.</summary>
    private static SignInGui BuildSignIn(PanelManager gui)
    {
        SignInGui signIn = Screen<SignInGui>(gui, "SignIn");
        signIn.signInUnitList = new List<SignInUnit>();
        for (int day = 0; day < 7; day++)
        {
            // Object names count from Day1 but sequenceId counts from 0: Day1 has id 0 and Day7
            // has id 6.
            SignInUnit unit = Add<SignInUnit>(signIn.gameObject, "Day" + (day + 1));
            unit.sequenceId = day;
            unit.gotTag = Child(unit.gameObject, "GotTag").transform;
            unit.gotTag.gameObject.SetActive(false);
            signIn.signInUnitList.Add(unit);
        }
        return signIn;
    }

    /// <summary>The activity sign-in: slots for days 1 to 7, each with its unsigned and signed views.</summary>
    private static ArtSignInGui BuildArtSignIn(PanelManager gui)
    {
        ArtSignInGui artSignIn = Screen<ArtSignInGui>(gui, "ArtSignIn");
        artSignIn.slotList = new List<SignInSlot>();
        // Unlike SignInGui, these ids start at 1: Slot1 has Id 1 and Slot7 has Id 7.
        for (int day = 1; day <= 7; day++)
        {
            SignInSlot slot = Add<SignInSlot>(artSignIn.gameObject, "Slot" + day);
            slot.Id = day;
            // Index 0 of showList is the unsigned view and index 1 is the signed view.
            slot.showList = new[] { Child(slot.gameObject, "Unsigned"), Child(slot.gameObject, "Signed") };
            artSignIn.slotList.Add(slot);
        }
        return artSignIn;
    }

    /// <summary>The custom daily challenge setup; its lane sliders run from 0 to 10.</summary>
    private static void BuildDailyChallengeSetup(GameObject root)
    {
        // The setup object is a child of the scene root, so it is not one of the gui layer's
        // screens.
        DailyChallengeSetupGui dailySetup = Add<DailyChallengeSetupGui>(root, "DailyChallengeSetup");
        dailySetup.easySlider = Add<Slider>(dailySetup.gameObject, "EasySlider");
        dailySetup.mediumSlider = Add<Slider>(dailySetup.gameObject, "MediumSlider");
        dailySetup.hardSlider = Add<Slider>(dailySetup.gameObject, "HardSlider");
        foreach (Slider slider in new[] { dailySetup.easySlider, dailySetup.mediumSlider, dailySetup.hardSlider })
        {
            slider.maxValue = 10f;
            // Each slider starts at 1.
            slider.value = 1f;
        }
    }

    /// <summary>Scene 4: a stage, its HUD and its results.</summary>
    public static void BuildGameScene()
    {
        // The game scene gets the same layers and shared popups from MenuRoot as the menu does.
        MenuSystem menu = MenuRoot("Game");
        GameObject root = menu.gameObject;
        PanelManager gui = menu.guiLayer;

        GameController game = Add<GameController>(root, "GameController");
        // Moves the controller ahead of the layers and other children that MenuRoot already added
        // to the root.
        game.transform.SetAsFirstSibling();
        game.levelController = Add<LevelController>(game.gameObject, "LevelController");
        game.levelController.level = Add<Level>(game.levelController.gameObject, "Level");
        game.ballController = Add<BallController>(game.gameObject, "BallController");
        game.ballController.ball = Add<Ball>(game.ballController.gameObject, "Ball");
        game.playStatsController = Add<PlayStatsController>(game.gameObject, "PlayStats");
        // Uses the InputController that MenuRoot put on the root instead of adding another.
        game.inputController = root.GetComponent<InputController>();

        IngameGui ingame = BuildIngame(menu);
        game.percentInBackground = Add<BigPercent>(root, "PercentInBackground");
        ResultsGui results = Screen<ResultsGui>(gui, "Results");
        results.progressBar = Add<ProgressBar>(results.gameObject, "ProgressBar");
        // Three stars, each a slider and a full image at the same index; every full image starts
        // hidden.
        results.progressBar.starSliders = new Slider[3];
        results.progressBar.starFullImages = new Image[3];
        for (int star = 0; star < 3; star++)
        {
            results.progressBar.starSliders[star] = Add<Slider>(results.progressBar.gameObject, "StarSlider" + star);
            results.progressBar.starFullImages[star] = Add<Image>(results.progressBar.gameObject, "StarFull" + star);
            results.progressBar.starFullImages[star].gameObject.SetActive(false);
        }
        results.comingSoonPopup = Popup<ComingSoonPopup>(menu);
        results.packLockedPopup = Popup<PackLockedPopup>(menu);
        results.messagePopup = menu.messagePopup;
        results.coinPopup = Popup<NotEnoughCoinsPopup>(menu);
        results.shield = Child(results.gameObject, "Shield");
        Add<Text>(results.shield, "Count");
        // Only the prefab's GameObject is stored, not the component.
        results.BuyDailyShieldPrefab = Prefab<BuyDailyShiled>("BuyDailyShield").gameObject;
        CheckpointButtonReferences checkpoint = Add<CheckpointButtonReferences>(results.gameObject, "CheckpointButton");
        checkpoint.gameObject.AddComponent<ConditionalObject>();
        // The results screen takes an array of checkpoint buttons; here it holds this single
        // button, with the video reward button as its child.
        results.checkpointButtonReferences = new[] { checkpoint };
        results.videoRewardButton = Add<Button>(checkpoint.gameObject, "VideoReward");
        results.videoRewardButton.gameObject.AddComponent<ButtonController>();
        results.slotmachineGui = Screen<SlotmachineGui>(gui, "Slotmachine");
        // GameGuiController's Start subscribes to the game's end and then opens resultsPanel on
        // the gui layer after ResultsDelay, which is 1 second. resultsPanel must therefore be set
        // here, before activation leads to Start.
        GameGuiController gameGui = Add<GameGuiController>(root, "GameGui");
        gameGui.resultsPanel = results;
        // Game popups are opened by index on the popup layer, following PopupOrder.
        Add<GamePopupStatus>(root, "GamePopupStatus").gamePopmgr = menu.popupLayer;
        Add<DebugIngameGui>(root, "DebugIngame");
        Add<DebugSectionText>(root, "DebugSectionText");

        root.SetActive(true);
        // The HUD is the first panel opened once the scene is active.
        gui.OpenPanel(ingame);
    }

    /// <summary>The HUD: the shield icon (hidden until shields are had), the coin counter and the shield packs to buy.</summary>
    private static IngameGui BuildIngame(MenuSystem menu)
    {
        IngameGui ingame = Screen<IngameGui>(menu.guiLayer, "Ingame");
        // ShieldIcon starts hidden, and the Shield text is its child, so the text is hidden with
        // it.
        GameObject shieldIcon = Child(ingame.gameObject, "ShieldIcon");
        shieldIcon.SetActive(false);
        ingame.shield = Add<Text>(shieldIcon, "Shield");
        ingame.coinsProgress = Child(ingame.gameObject, "CoinsProgress");
        Add<Image>(ingame.coinsProgress, "CoinIcon");
        ingame.shieldPanel = Child(ingame.gameObject, "ShieldPanel");
        ToggleGroup packs = ingame.shieldPanel.AddComponent<ToggleGroup>();
        // One toggle per ShieldPacks row, named after its shield count: Shields1 costs 10 coins
        // and Shields3 costs 25.
        foreach (int[] pack in ShieldPacks)
        {
            ShieldToggleGraphics shieldPack = Add<ShieldToggleGraphics>(ingame.shieldPanel, "Shields" + pack[0]);
            shieldPack.shieldValue = pack[0];
            shieldPack.coinValue = pack[1];
            shieldPack.toggle = shieldPack.gameObject.AddComponent<Toggle>();
            // All the toggles share one ToggleGroup, so turning on one pack turns the other off.
            shieldPack.toggle.group = packs;
            shieldPack.notEnoughCoinsPopup = Popup<NotEnoughCoinsPopup>(menu);
            // The shields list must already exist; the toggles are added to it in ShieldPacks
            // order.
            ingame.shields.Add(shieldPack.toggle);
        }
        ingame.playButton = Add<IngameMenuButton>(ingame.gameObject, "PlayButton");
        ingame.playButton.gameObject.AddComponent<Button>();
        return ingame;
    }

    /// <summary>Scene 5: the terrain editor.</summary>
    public static void BuildEditorScene()
    {
        // The editor scene has no MenuRoot, so it gets no layers, popups or InputController, only
        // a camera and controllers under a plain root built inactive.
        GameObject root = new GameObject("Editor");
        root.SetActive(false);
        Camera camera = Add<Camera>(root, "Camera");
        camera.gameObject.AddComponent<TerrainEditorCameraController>();
        TerrainEditorPanelController panel = Add<TerrainEditorPanelController>(root, "Panel");
        panel.block = Child(panel.gameObject, "Block");
        // The root and Panel sit at the origin, so Block's world height of EditorGuiEdge (3) is
        // also its local height.
        panel.block.transform.position = new Vector3(0f, EditorGuiEdge, 0f);
        TerrainEditorController editor = Add<TerrainEditorController>(root, "TerrainEditor");
        editor.mainCamera = camera;
        // The editor reads the static prefabs from BuildPrefabs, not the instances kept by Awake.
        editor.databasePrefab = databasePrefab;
        editor.configDatabasePrefab = configDatabasePrefab;
        editor.levelPrefab = Prefab<Level>("Level");
        Add<TerrainEditorGuiController>(root, "EditorGui");
        Add<TerrainEditorGuiPropertySelectController>(root, "PropertySelect");
        root.SetActive(true);
        // Runs after activation and loads the first stage of the first pack ("Levels/1-1" as
        // BuildPrefabs names it), then beautifies it. This needs stagesInPack to be at least 1.
        editor.level.Load(databasePrefab.levelPacks[0].levelResources[0]);
        editor.level.Beautify();
    }

    /// <summary>A scene's canvas with its menu system: the screen layer, and the popup layer tagged "PopupMgr" holding every popup.</summary>
    private static MenuSystem MenuRoot(string name)
    {
        GameObject root = new GameObject(name);
        root.SetActive(false);
        root.AddComponent<Canvas>();
        root.AddComponent<InputController>();
        MenuSystem menu = root.AddComponent<MenuSystem>();
        root.AddComponent<MenuController>().MenuSystem = menu;
        menu.guiLayer = Add<PanelManager>(root, "GuiLayer");
        menu.popupLayer = Add<PanelManager>(root, "PopupLayer");
        menu.popupLayer.gameObject.tag = "PopupMgr";
        menu.popupLayer.keepPanelsBelowOpen = true;
        // Gives one slot per PopupOrder entry: each popup is an inactive child named after its
        // type and carrying that type's component. So screenPrefabs[i] holds type PopupOrder[i],
        // and every listed type must derive from MenuPanel or the cast throws.
        menu.popupLayer.screenPrefabs = new MenuPanel[PopupOrder.Length];
        for (int i = 0; i < PopupOrder.Length; i++)
        {
            GameObject popup = Child(menu.popupLayer.gameObject, PopupOrder[i].Name);
            popup.SetActive(false);
            menu.popupLayer.screenPrefabs[i] = (MenuPanel)popup.AddComponent(PopupOrder[i]);
        }
        // The message popup is PopupOrder entry 0; its two buttons are built below.
        menu.messagePopup = Popup<MessagePopup>(menu);
        menu.messagePopup.buttons = new Button[2];
        menu.messagePopup.buttonTexts = new Text[2];
        for (int i = 0; i < 2; i++)
        {
            // Takes a fresh copy on each pass, because the lambda would otherwise capture the
            // shared loop variable i, which is 2 by the time either button is clicked.
            int index = i;
            menu.messagePopup.buttons[i] = Add<Button>(menu.messagePopup.gameObject, "Button" + i);
            menu.messagePopup.buttons[i].gameObject.AddComponent<Image>();
            menu.messagePopup.buttons[i].onClick.AddListener(() => menu.messagePopup.ButtonPressed(index));
            menu.messagePopup.buttonTexts[i] = Add<Text>(menu.messagePopup.buttons[i].gameObject, "Text");
        }
        // WaitAdBlocker is the last PopupOrder entry, at index 13.
        menu.waitAdBlocker = Popup<WaitAdBlocker>(menu);
        Add<ScreenTransition>(root, "ScreenTransition");
        Add<RiseUp>(root, "RiseUp");
        WaitingBlocker blocker = Add<WaitingBlocker>(root, "WaitingBlocker");
        // The blocker gets the root's Canvas and the shared WaitingBlockerPopup, which is at index
        // 7.
        blocker.canvas = root.GetComponent<Canvas>();
        blocker.waitingBlockerPopupPrefab = Popup<WaitingBlockerPopup>(menu);
        return menu;
    }

    /// <summary>The store's products, in order, with their full price in yuan.</summary>
    public static readonly Dictionary<Products, int> StoreProducts = new Dictionary<Products, int>
    {
        { Products.SmallCoinPack, 6 }, { Products.MediumCoinPack, 12 }, { Products.LargeCoinPack, 18 },
        { Products.UnlockPack2, 6 }, { Products.UnlockPack3, 6 }, { Products.UnlockAll, 12 }, { Products.RemoveAds, 12 },
        { Products.FreeCheckpoints, 6 }, { Products.PermanentShield, 12 }, { Products.UnlockCharacter12, 18 },
        { Products.UnlockAllCharacter, 30 }, { Products.OneMonthNoAd, 6 },
    };

    /// <summary>
    /// A store item: one detail per ProductRate, in that order. A discount rate sells the product's
    /// D90, D80 or D70 variant where there is one, at 90, 80 or 70 percent (a product with none keeps
    /// its full price there); half price sells the product itself at half.
    /// </summary>
    private static StoreItem StoreItemPrefab(Products product, int price)
    {
        // Each item is its own prefab named after the product, for example SmallCoinPack.
        StoreItem item = Prefab<StoreItem>(product.ToString());
        item.productToBuy = product;
        item.countTag = Add<DiscountTag>(item.gameObject, "CountTag");
        Add<Text>(item.countTag.gameObject, "Text");
        item.countTag.gameObject.SetActive(false);
        item.gameObject.AddComponent<UIGradient>();
        if (product == Products.OneMonthNoAd)
        {
            item.gameObject.AddComponent<OneMonthTip>();
        }
        // The item is enabled for Android and the editor only.
        item.enabledPlatformTypes = new List<EnabledPlatformTypes> { EnabledPlatformTypes.Android, EnabledPlatformTypes.Editor };
        item.storeItemDetailList = new List<StoreItemDetail>();
        // Enum.GetValues yields the rates in order of their underlying values, and each rate adds
        // one detail. For SmallCoinPack at 6, per90 tries D90_SmallCoinPack. If that variant
        // exists, the detail sells it at 6 × 90 / 100 = 5.4, shown as "5.4" with a tag. Otherwise
        // it sells SmallCoinPack at "6" with no tag.
        foreach (ProductRate rate in Enum.GetValues(typeof(ProductRate)))
        {
            int percent = rate == ProductRate.per90 ? 90 : rate == ProductRate.per80 ? 80 : rate == ProductRate.per70 ? 70 : rate == ProductRate.HalfPrice ? 50 : 100;
            Products variant;
            // If the variant is missing, the detail falls back to the product itself, and only
            // HalfPrice keeps its reduced percent. For MediumCoinPack at 12 with no
            // D50_MediumCoinPack, the detail sells MediumCoinPack at "6" with showTag true. Any
            // other rate tries a D100_ name.
            if (!Enum.TryParse("D" + percent + "_" + product, out variant))
            {
                variant = product;
                if (rate != ProductRate.HalfPrice) percent = 100;
            }
            // The "0.#" format with the invariant culture gives at most one decimal and always a
            // dot: 18 × 70 / 100 gives "12.6", and 12 × 50 / 100 gives "6".
            item.storeItemDetailList.Add(new StoreItemDetail
            {
                rate = rate, product = variant, price = (price * percent / 100f).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture), showTag = percent < 100,
            });
        }
        return item;
    }

    /// <summary>A vertical fade: opaque in the middle, the bottom and top edges at these alphas.</summary>
    private static Gradient Fade(float bottom, float top)
    {
        // Both colour keys are white, so only alpha varies: the bottom value at time 0, fully
        // opaque at 0.5, and the top value at time 1.
        Gradient gradient = new Gradient();
        gradient.SetKeys(new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) },
            new[] { new GradientAlphaKey(bottom, 0f), new GradientAlphaKey(1f, 0.5f), new GradientAlphaKey(top, 1f) });
        return gradient;
    }

    /// <summary>The editor's GUI covers the screen above this height of its camera's view (the view is 10 high).</summary>
    public const float EditorGuiEdge = 3f;

    /// <summary>The shield packs offered before a stage: shields, and their price in coins.</summary>
    public static readonly int[][] ShieldPacks = { new[] { 1, 10 }, new[] { 3, 25 } };

    /// <summary>Coins that swapping the gift pack's offer costs.</summary>
    public const int GiftPackSwapCost = 20;

    private static ItemProduct GiftPackProduct(string id, float price, int coins)
    {
        return new ItemProduct { productId = id, productPrice = price, productCoin = coins, productDes = "GiftPack." + id };
    }

    /// <summary>
    /// Returns the one instance MenuRoot created for T, so every call for the same type shares it,
    /// and it must be called after MenuRoot. T must appear exactly in PopupOrder; otherwise IndexOf
    /// returns -1 and the array access throws.
    /// </summary>
    private static T Popup<T>(MenuSystem menu) where T : MenuPanel
    {
        return (T)menu.popupLayer.screenPrefabs[Array.IndexOf(PopupOrder, typeof(T))];
    }

    /// <summary>A screen of the layer: active (its Start runs with the scene) and closed until the layer opens it.</summary>
    private static T Screen<T>(PanelManager layer, string name) where T : MenuPanel
    {
        return Add<T>(layer.gameObject, name);
    }

    /// <summary>
    /// Every built component gets its own named child object through Child.
    /// </summary>
    private static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the child's local position, rotation and scale at their defaults
        // instead of adjusting them to preserve its world placement.
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
