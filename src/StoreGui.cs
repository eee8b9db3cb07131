/*
 * Runs the in-game store panel. Opening it rebuilds the item views from the storeItems prefabs,
 * keeping only those the platform, save state and config allow, then starts endless coroutines
 * that copy downloaded prices into item labels, refresh the coin label and poll for offer-wall
 * coin rewards; OnWillClose stops them all. Purchases go through the microtransactions plugin, and
 * on success the product is mapped to a grant method or passed by name to Plugin_Miririo. The
 * public grant methods write to SaveManager, show a popup and call RefreshItems, so items that are
 * now owned drop out of the list. productPrices is filled by one async request and read by the
 * price loop, while spawnedStoreItems and paddingItems record every created object so ClearItems
 * can destroy them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ElmeTia;
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public class StoreGui : MenuPanel
{
    /// <summary>
    /// Prefabs for every possible store entry, in display order. An entry's index here is passed to
    /// StoreItem.Initialize and later drives ItemSelected's scroll math, even when earlier entries
    /// were filtered out.
    /// </summary>
    public StoreItem[] storeItems;

    /// <summary>
    /// Spacer prefab, created once before and once after the items, only on tvOS.
    /// </summary>
    public Transform paddingForTV;

    public ScrollRect storeScroll;
    public Transform storeItemParent;
    public Text coinsText;
    public PackUnlockedPopup packUnlockedPopup;
    public Animator offerWallButtonAnimator;

    /// <summary>
    /// True from sending the price request until its callback runs, whether or not that request
    /// succeeded.
    /// </summary>
    private bool isPricesDownloading;
    /// <summary>
    /// Purchase to start once the price callback arrives. InitiatePurchase resets it to null, so it
    /// fires at most once.
    /// </summary>
    private Products? pendingPurchase;

    /// <summary>
    /// Scratch field that holds the id last granted by the character-unlock loops.
    /// </summary>
    private CharacterId Character;

    [SerializeField] public GameObject videoButton;

    /// <summary>
    /// Static handle to the panel. It is assigned in Awake, so if several instances wake, the last
    /// one wins.
    /// </summary>
    public static StoreGui instance ;
    private void Awake()
    {
        instance = this;
    }
    public MenuPanel messagePopup;

    /// <summary>
    /// Every StoreItem created by CreateItem since the last ClearItems. The price loop walks this
    /// list.
    /// </summary>
    private LinkedList<StoreItem> spawnedStoreItems = new LinkedList<StoreItem>();
    private LinkedList<Transform> paddingItems = new LinkedList<Transform> ();
    /// <summary>
    /// Formatted prices, keyed by the name GetProductName returns for each product id. UpdatePrices
    /// looks them up by productToBuy.ToString(), so the two must match for a price to appear.
    /// </summary>
    private Dictionary<string, string> productPrices = new Dictionary<string, string>();

    /// <summary>
    /// Becomes true once any price is stored. A failed request leaves the dictionary empty, so this
    /// stays false.
    /// </summary>
    private bool PricesDownloaded
    {
        get { return productPrices.Count > 0; }
    }

    /// <summary>
    /// Items are rebuilt before the loops start so UpdatePrices has targets. RequestItemPrices does
    /// nothing when prices are already cached, so reopening the panel reuses them.
    /// </summary>
    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);

        RefreshItems();

        RefreshCoins();
        RequestItemPrices();
        StartCoroutine(UpdatePrices());
        StartCoroutine(UpdateCoins());
        StartCoroutine(CheckForCompletedOffers());

        AnalyticsManager.LogEvent ("StorePressed", "totalCoins", ""+AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(),10));

        // CreateItems already zeroes the scroll, but the items added this frame have not been laid
        // out yet, so it is set again one frame later.
        this.StartCoroutine(SetScrollToZero());

        AdvertManager.Instance.LoadOfferWall(null);
        NotEnoughCoinsPopup.isNotEnoughOpen = false;
        // The video button is hidden on every open, whatever state it was left in.
        videoButton.SetActive(false);

        Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_store_enter.ToString(),"进入商店的人数", "无");//业务打点
    }

    private IEnumerator SetScrollToZero()
    {
        // Waits one frame so the ScrollRect's content size includes the freshly instantiated items
        // before the position is applied.
        yield return null;
        this.storeScroll.horizontalNormalizedPosition = 0;
    }

    public override void OnWillClose()
    {
        base.OnWillClose();

        // Stops the three endless loops and SetScrollToZero. Without this, each reopen would start
        // another copy of every loop on top of the old ones.
        StopAllCoroutines();
        var slideUp = RiseUp.instance;
        // RiseUp.instance may be absent, so SlideUp is only called when one exists.
        if (slideUp != null)
        {
            slideUp.SlideUp();
        }
    }

    private void RequestItemPrices()
    {
        // Prices are requested once per session. After a failed request the dictionary is still
        // empty, so the next open asks again.
        if (productPrices.Count > 0)
            return;

        // Only these eight products are priced. Any other item keeps whatever priceText its prefab
        // carries.
        string[] productIds = {Products.SmallCoinPack.ToString(), Products.MediumCoinPack.ToString(),
                               Products.LargeCoinPack.ToString(), Products.UnlockPack2.ToString(), 
                               Products.RemoveAds.ToString(), Products.FreeCheckpoints.ToString(),
                               Products.UnlockPack3.ToString(), Products.UnlockAll.ToString()};

        isPricesDownloading = true;
        Logger.Log("StoreGUI: Requesting product prices");
        PluginManager.Instance.Microtransactions.RequestProductData(productIds, (productResult) =>
        {
            Logger.Log("StoreGUI: Prices arrived, success: " + productResult.success);
            isPricesDownloading = false;
            // On failure nothing is stored, but the pending-purchase check below still runs.
            if (productResult.success)
            {
                foreach (ProductData newProduct in productResult.result)
                {
                    string productName = PluginManager.Instance.Microtransactions.GetProductName(newProduct.ProductId);
                    string price = newProduct.FormattedPrice;
                    // If two results map to the same name, the first price wins and later ones are
                    // ignored.
                    if (!productPrices.ContainsKey(productName))
                        productPrices.Add(productName, price);
                }
            }

            // Check pending purchase
            if (pendingPurchase != null)
            {
                Logger.Log("StoreGUI: Pending purchase: " + pendingPurchase);
                // The nullable value is cast back to Products. InitiatePurchase then clears
                // pendingPurchase before buying.
                InitiatePurchase((Products) pendingPurchase);
            }
        });
    }

    public void ButtonOfferWall()
    {
        // Blocks input while the connection check runs. The blocker is hidden at the start of the
        // callback, before either branch.
        WaitingBlocker.Instance.ShowWaitingBlocker();
        InternetChecker.Instance.IsConnected((connected) =>
        {
            WaitingBlocker.Instance.HideWaitingBlocker();
            if (connected)
            {
                AdvertManager.Instance.LaunchOfferWall("coin");
                AnalyticsManager.LogEvent("OfferWallButtonPressed");
            }
            else
            {
                MenuSystem.ShowNoConnectionDialog();
                AnalyticsManager.LogEvent("NoInternetConnection");
            }
        });
    }

    /// <summary>
    /// Every 1.2 s, copies cached prices into the labels of the current items. This picks up prices
    /// that arrive after the panel opens, and items recreated by RefreshItems. Items with no cached
    /// price are left untouched.
    /// </summary>
    private IEnumerator UpdatePrices()
    {
        while (true)
        {
            foreach(StoreItem item in spawnedStoreItems)
            {
                if (productPrices.ContainsKey(item.productToBuy.ToString()))
                {
                    item.priceText.text = productPrices[item.productToBuy.ToString()];
                }
            }

            yield return new WaitForSeconds(1.2f);
        }
    }

    /// <summary>
    /// Every 5 s, asks AdvertManager for offer-wall rewards. When its callback fires, the coin
    /// count is formatted into the localized message and a one-button popup is shown, and button 0
    /// closes it.
    /// </summary>
    private IEnumerator CheckForCompletedOffers()
    {
        while(true)
        {
            AdvertManager.Instance.RefreshCoinRewards((coins =>
            {
                string message = string.Format(LanguageManager.Instance.GetTextValue ("Popup.OfferWallCoinsReceived.Message"), coins);
                string okButton = LanguageManager.Instance.GetTextValue ("Popup.Generic.Ok");

                MenuController.Instance.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Coins,
                    message, 1,
                    new Color[] { Color.green }, new string[] { okButton },
                    (button) =>
                    {
                        if (button == 0)
                        {
                            MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
                        }
                    });
            }));
            yield return new WaitForSeconds(5f);
        }
    }

    /// <summary>
    /// Redraws the coin label every second so that coins granted by other code show up while the
    /// panel is open.
    /// </summary>
    private IEnumerator UpdateCoins()
    {
        while (true)
        {
            RefreshCoins();
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Builds the visible list. On tvOS a padding object goes at each end. A prefab is skipped when
    /// none of its enabled platforms matches, except on Uno, where every prefab goes on to
    /// CreateItem. The first non-null item becomes initiallySelected and the EventSystem selection,
    /// but only while initiallySelected is empty; ClearItems nulls it so each rebuild selects
    /// again.
    /// </summary>
    private void CreateItems()
    {
        if (PlatformChecker.PlatformType == PlatformTypes.TVOS) // put padding gameobject at beginning of shop items for TV apple
        {
            Transform paddingItem = Instantiate(paddingForTV);
            paddingItem.transform.SetParent(storeItemParent);
            paddingItem.transform.localPosition = Vector3.zero;
            paddingItem.transform.localScale = Vector3.one;
            paddingItems.AddLast(paddingItem);
        }
        
        for (int i = 0; i < storeItems.Length; i++)
        {
            // Example: an item enabled only for a platform this build isn't running on is skipped,
            // unless the platform type is Uno.
            if (!IsValidPlatform(storeItems[i]) && PlatformChecker.PlatformType != PlatformTypes.Uno) // hide items based on which platform the game is running on
                continue;
            
            var spawnedItem = CreateItem(storeItems[i], i);
            // CreateItem returns null for items it hides, so selection falls to the first item
            // actually shown.
            if (spawnedItem != null && (initiallySelected == null || initiallySelected.Length <= 0))
            {
                initiallySelected = new GameObject[]
                {
                    spawnedItem.gameObject
                };
                EventSystem.current.SetSelectedGameObject(spawnedItem.gameObject);
            }
        }
        if (PlatformChecker.PlatformType == PlatformTypes.TVOS)
        {
            Transform paddingItem = Instantiate(paddingForTV);
            paddingItem.transform.SetParent(storeItemParent);
            paddingItem.transform.localPosition = Vector3.zero;
            paddingItem.transform.localScale = Vector3.one;
            paddingItems.AddLast(paddingItem);
        }

        // Storing the scroll position only when storeScroll is set.
        if (storeScroll != null)
            storeScroll.horizontalNormalizedPosition = 0f;
    }

    /// <summary>
    /// Returns true as soon as one listed platform type passes ValidPlatform. An empty list returns
    /// false, so that item is hidden except on Uno.
    /// </summary>
    private bool IsValidPlatform(StoreItem item)
    {
        foreach (EnabledPlatformTypes platformType in item.enabledPlatformTypes)
        {
            if (EnabledPlatformType.ValidPlatform(platformType))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns null for products that are already owned, out of their activity window or turned off
    /// by config. Otherwise it instantiates the prefab under storeItemParent, initializes it and
    /// records it in spawnedStoreItems. The gradient refresh at the top runs for every prefab, even
    /// ones that end up hidden.
    /// </summary>
    private StoreItem CreateItem(StoreItem itemPrefab, int index)
    {
        GetComponentInChildren<ScrollViewGradient>().ReGetUIGradient();
        // Both TDBF variants show only while ActivityDateCenter's current time is inside a fixed
        // window, and only until the giu_TDBF pref is set to 1 by the TDBF gift methods.
        if ((itemPrefab.productToBuy == Products.TDBFv1 || itemPrefab.productToBuy == Products.TDBFv2)
            && (!(ActivityDateCenter.Instance.GetCurrentTime() >= new DateTime(2021, 6,11,10, 0, 0) 
            && ActivityDateCenter.Instance.GetCurrentTime() <= new DateTime(2021, 6, 20, 23, 59,59))
            || PlayerPrefs.GetInt("giu_TDBF",0) == 1))
            return null;

        // The GodOfWealth offer is hidden once the character is owned, and also outside the CN
        // activity.
        if (itemPrefab.productToBuy == Products.TheGodOfWealth && SaveManager.Instance.HasOwnedCharacter(CharacterId.GodOfWealth))
        {
            return null;
        }

        if (itemPrefab.productToBuy == Products.TheGodOfWealth && !ActivityDateCenter.Instance.isInCNActivity())
        {
            return null;
        }

        // Pack indices are zero-based here: UnlockPack2 checks pack 1 and UnlockPack3 checks pack
        // 2, matching UnlockPack(1) and UnlockPack(2) in InitiatePurchase.
        if (itemPrefab.productToBuy == Products.UnlockPack2 && SaveManager.Instance.IsLevelPackUnlocked(1))
        {
            return null;
        }

        if (itemPrefab.productToBuy == Products.UnlockPack3 && SaveManager.Instance.IsLevelPackUnlocked(2))
        {
            return null;
        }

        if (itemPrefab.productToBuy == Products.RemoveAds)
        {
            // The bonus flag set by GrantFreeCheckpoints also hides RemoveAds, just as buying it
            // does.
            if (SaveManager.Instance.IsRemoveAdsPurchased() || SaveManager.Instance.IsBonusRemoveAdsGiven())
                return null;
        }

        // Under IsChina the RemoveAds item is always hidden. Elsewhere it is hidden only when the
        // noAdsNoRateNoMoreGames feature flag is set.
        if (ChanceAdManager.Instance.IsChina())
        {
            if (itemPrefab.productToBuy == Products.RemoveAds)
                return null;
        }
        else
        {
            if (itemPrefab.productToBuy == Products.RemoveAds && ConfigDatabase.Instance.featureConfig.noAdsNoRateNoMoreGames)
            {
                return null;
            }
        }

        if (itemPrefab.productToBuy == Products.FreeCheckpoints && SaveManager.Instance.IsFreeCheckpointsGranted())
        {
            return null;
        }

        if (itemPrefab.productToBuy == Products.FreeCheckpoints && ConfigDatabase.Instance.featureConfig.noAdsNoRateNoMoreGames)
        {
            return null;
        }

        if (itemPrefab.productToBuy == Products.UnlockAll && SaveManager.Instance.IsUnlockedAll())
        {
            return null;
        }

        if (itemPrefab.productToBuy == Products.UnlockAllCharacter && SaveManager.Instance.IsUnlockAllCharacter())
        {
            return null;
        }

        if (itemPrefab.productToBuy == Products.UnlockCharacter12 && SaveManager.Instance.IsUnlockCharacter12())
        {
            return null;
        }

        if (itemPrefab.productToBuy == Products.PermanentShield && SaveManager.Instance.IsPermanentShield())
        {
            return null;
        }

        // Each bundle is hidden only when both of the features it contains are already owned. If
        // just one is owned, the bundle stays on sale.
        if (itemPrefab.productToBuy == Products.T1PackagedGoods0 && SaveManager.Instance.IsPermanentShield()&& SaveManager.Instance.IsFreeCheckpointsGranted())
        {
            return null;
        }
        if (itemPrefab.productToBuy == Products.T1PackagedGoods1 && SaveManager.Instance.IsFreeCheckpointsGranted() &&  SaveManager.Instance.IsUnlockAllCharacter())
        {
            return null;
        }
        if (itemPrefab.productToBuy == Products.T1PackagedGoods2 && SaveManager.Instance.IsPermanentShield() &&  SaveManager.Instance.IsUnlockAllCharacter())
        {
            return null;
        }
        // The one-month no-ad item only appears while GameManager has ads enabled.
        if (itemPrefab.productToBuy == Products.OneMonthNoAd&& !GameManager.Instance.enableAD)
        {
            return null;
        }

        var newItem = Instantiate(itemPrefab);
        newItem.transform.SetParent(storeItemParent);
        newItem.transform.localPosition = Vector3.zero;
        newItem.transform.localScale = Vector3.one;
        // The index passed in is the prefab's position in storeItems, not its position among
        // spawned items.
        newItem.Initialize(this, index);
        if (itemPrefab.productToBuy == Products.OneMonthNoAd){
        // The tip shows when the stored last-buy time is under 30 days old. Example: a purchase 10
        // days ago gives Show, and one 31 days ago gives Hide. BuyOneMonthNoADItem and
        // GetPackTDBFv1Gift both set that time.
        if (System.DateTime.Now - SaveManager.Instance.ExpandSave_Get_LastBuyGoods() < new System.TimeSpan(30, 0, 0, 0)){
        newItem.GetComponent<OneMonthTip>().Show();}
        else{newItem.GetComponent<OneMonthTip>().Hide();}
        }

        spawnedStoreItems.AddLast(newItem);
        return newItem;
    }

    /// <summary>
    /// Destroys every spawned item and padding object and empties both lists. Resetting
    /// initiallySelected lets CreateItems pick a fresh first selection.
    /// </summary>
    private void ClearItems()
    {
        foreach (var item in spawnedStoreItems)
        {
            Destroy(item.gameObject);
        }
        foreach (var item in paddingItems)
        {
            Destroy(item.gameObject);
        }
        paddingItems.Clear();
        spawnedStoreItems.Clear();
        this.initiallySelected = null;
    }

    public override void RefreshCoins()
    {
        coinsText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
    }

    /// <summary>
    /// Rebuild order matters: clearing first keeps the lists from holding destroyed objects and
    /// stops duplicates from appearing.
    /// </summary>
    private void RefreshItems()
    {
        ClearItems();
        CreateItems();
    }

    /// <summary>
    /// Entry point that takes a product name. Enum.Parse throws on a name that isn't a Products
    /// member, and it matches case.
    /// </summary>
    public void PurchaseItem(string product)
    {
        PurchaseItem((Products)Enum.Parse(typeof(Products), product));
    }

    public void PurchaseItem(Products product)
    {
        Logger.Log("StoreGUI: PurchaseItem: " + product.ToString());

        WaitingBlocker.Instance.ShowWaitingBlocker();
        Logger.Log("StoreGUI: Prices downloaded initiating purchase: " + product);
        InitiatePurchase(product);
    }

    /// <summary>
    /// Clears any pending purchase and shows the blocker, then asks the plugin to buy. Coin packs
    /// are bought as auto-consumed so they can be bought again, and every other product is not. The
    /// callback always hides the blocker. On failure it only logs; on success it rechecks
    /// DisableIfPurchased objects and grants the product.
    /// </summary>
    private void InitiatePurchase(Products product)
    {
        pendingPurchase = null;
        Logger.Log("Store GUI Initiate Purchase: " + product);
        WaitingBlocker.Instance.ShowWaitingBlocker();
        bool autoconsume = false;
        if (product == Products.SmallCoinPack || product == Products.MediumCoinPack || product == Products.LargeCoinPack)
        {
            autoconsume = true;
        }
        Logger.Log("Store GUI Buyproduct Autoconsume: " + autoconsume);
        PluginManager.Instance.Microtransactions.BuyProduct(product.ToString(), autoconsume, (buyResult =>
            {
                Logger.Log("Store GUI BuyResult: " + buyResult.success);
                WaitingBlocker.Instance.HideWaitingBlocker();
                if (!buyResult.success)
                {
                    Logger.Log("Purchase not completed: " + product);
                    return;
                }
                Logger.Log("Purchase success!");
                var disableIfPurchasedObjects = FindObjectsOfType<DisableIfPurchased>();
                foreach (var disableIfPurchased in disableIfPurchasedObjects)
                {
                    disableIfPurchased.Check();
                }

                // The D90, D80 and D70 variants grant exactly what their base product grants.
                switch (product)
                {
                    case Products.RemoveAds:
                    case Products.D90_RemoveAds:
                    case Products.D80_RemoveAds:
                    case Products.D70_RemoveAds:
                        RemoveAds();
                        break;
                    case Products.UnlockPack2:
                    case Products.D90_UnlockPack2:
                    case Products.D80_UnlockPack2:
                    case Products.D70_UnlockPack2:
                        UnlockPack(1);
                        break;
                    case Products.UnlockPack3:
                    case Products.D90_UnlockPack3:
                    case Products.D80_UnlockPack3:
                    case Products.D70_UnlockPack3:
                        UnlockPack(2);
                        break;

                    case Products.UnlockAll:
                    case Products.D90_UnlockAll:
                    case Products.D80_UnlockAll:
                    case Products.D70_UnlockAll:
                        UnlockAll();
                        break;
                    default:
                        // Any product not listed here is passed on by name to Plugin_Miririo.Buy
                        // to be granted.
                        Plugin_Miririo.Instance.Buy(product.ToString());
                        break;
                }

                AnalyticsManager.LogEvent("InAppSucceeded", "product", product.ToString());
            }));
    }

    /// <summary>
    /// Saves the unlock, refreshes any open LevelSelectGui so it shows the new state, shows a
    /// success popup, reruns the DisableIfPurchased checks now that the save reflects the purchase,
    /// and rebuilds the list so UnlockAll disappears.
    /// </summary>
    private void UnlockAll()
    {
        SaveManager.Instance.UnlockAll();

        var levelSelect = FindObjectOfType<LevelSelectGui>();
        if (levelSelect != null)
            levelSelect.RefreshSelf();
        var message = LanguageManager.Instance.GetTextValue("Popup.Purchase.Success");
        var okButton = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info,
            message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { okButton },
            (index) => { MenuSystem.popupLayer.CloseCurrent(); });

        var disableIfPurchasedObjects = FindObjectsOfType<DisableIfPurchased>();
        foreach (var disableIfPurchased in disableIfPurchasedObjects)
        {
            disableIfPurchased.Check();
        }
        RefreshItems();
    }

    /// <summary>
    /// Marks ads as removed, shows a success popup, rechecks DisableIfPurchased objects and
    /// rebuilds the list so the RemoveAds item is filtered out.
    /// </summary>
    private void RemoveAds()
    {
        SaveManager.Instance.SetRemoveAdsPurchased(true);
        var message = LanguageManager.Instance.GetTextValue("Popup.Purchase.Success");
        var okButton = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info,
            message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { okButton },
            (index) => { MenuSystem.popupLayer.CloseCurrent(); });
        
        var disableIfPurchasedObjects = FindObjectsOfType<DisableIfPurchased>();
        foreach (var disableIfPurchased in disableIfPurchasedObjects)
        {
            disableIfPurchased.Check();
        }

        RefreshItems();
    }

    /// <summary>
    /// Opens messagePopup on the popup layer with an empty data table.
    /// </summary>
    private void GrantFreeCheckpoints_before()
    {
        var hashTable = new Hashtable();
        MenuSystem.popupLayer.OpenPanel(this.messagePopup, hashTable);
    }

    /// <summary>
    /// Besides free checkpoints, this sets the bonus remove-ads flag, which makes CreateItem hide
    /// the RemoveAds item from then on.
    /// </summary>
    public void GrantFreeCheckpoints()
    {
        SaveManager.Instance.SetFreeCheckpoints(true);
        SaveManager.Instance.SetBonusRemoveAdsGiven(true);
        var message = LanguageManager.Instance.GetTextValue("Popup.Purchase.Success");
        var okButton = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info,
            message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { okButton },
            (index) => { MenuSystem.popupLayer.CloseCurrent(); });
        RefreshItems();
    }

    /// <summary>
    /// Adds coins outside a stage and redraws the label at once, without waiting for the 1 s loop.
    /// It shows the amount in a localized popup and adds it to the CoinsPurchased analytics
    /// counter.
    /// </summary>
    public void AddCoins(int amount)
    {
        SaveManager.Instance.AddCoinsOutsideOfStage(amount);
        RefreshCoins();
        var message = string.Format(LanguageManager.Instance.GetTextValue("Store.Popup.CoinsBought.Message"), amount);
        var okButton = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Coins,
            message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { okButton },
            (index) => { MenuSystem.popupLayer.CloseCurrent(); });

        PluginManager.Instance.Analytics.IncrementEvent(GooglePlayEvents.CoinsPurchased.ToString(),amount);
    }

    /// <summary>
    /// packNumber is zero-based. Example: 1 saves pack 1, looks up the name key "Stagepack.2",
    /// reads levelpackRequirements[1] as neededStars and opens packUnlockedPopup with withoutStars
    /// set. The rebuild then hides UnlockPack2.
    /// </summary>
    private void UnlockPack(int packNumber)
    {
        SaveManager.Instance.PurchaseLevelPack(packNumber);

        var hashTable = new Hashtable();

        var levelPackNameKey = "Stagepack." + (packNumber + 1);
        var levelPackName = LanguageManager.Instance.GetTextValue(levelPackNameKey);
        hashTable.Add("levelPackName", levelPackName);
        var neededStars = ConfigDatabase.Instance.progressConfig.levelpackRequirements[packNumber];
        hashTable.Add("neededStars", neededStars);
        hashTable.Add("withoutStars", true);
        MenuSystem.popupLayer.OpenPanel(this.packUnlockedPopup, hashTable);

        RefreshItems();
    }

    /// <summary>
    /// Maps the item's index onto the scroll range, clamped by InverseLerp. Example with 10
    /// prefabs: index 1 or below gives 0, index 8 or above gives 1, and index 4 gives 3/7, about
    /// 0.43.
    /// </summary>
    public void ItemSelected(StoreItem storeItem)
    {
        Logger.Log("Store Item selected index: " + storeItem.Index);
        storeScroll.horizontalNormalizedPosition = Mathf.InverseLerp(1, storeItems.Length - 2, storeItem.Index);
    }

    /// <summary>
    /// Drives the offer-wall button animator's Appear bool. This and AnimatinOfferWallHide do
    /// nothing when no animator is assigned.
    /// </summary>
    public void AnimatinOfferWallOpen()
    {
        if (offerWallButtonAnimator != null)
        {
            offerWallButtonAnimator.SetBool("Appear", true);
        }
    }

    public void AnimatinOfferWallHide()
    {
        if (offerWallButtonAnimator != null)
        {
            offerWallButtonAnimator.SetBool("Appear", false);
        }
    }


    /// <summary>
    /// Grants every character in the database except DefaultBall that isn't already owned. It sets
    /// both the unlock-all flag and the character-12 flag, since that set includes the twelve
    /// zodiac characters, so both offers disappear after the rebuild.
    /// </summary>
    public void UnlockAllCharacter()
    {
        var myownCharacter = Database.Instance.GetAllCharacters();
        var needCharacterIDs = new List<CharacterId>();


        for (int i = 0; i < myownCharacter.Length; i++)
        {
            if (myownCharacter[i].id != CharacterId.DefaultBall)
            {
                var characterConfig = Database.Instance.GetBallPrefab(myownCharacter[i].id);


                needCharacterIDs.Add(myownCharacter[i].id);
            }
        }


        // Owned ids are removed from the list of ones to grant, so AddOwnedCharacter is only
        // called for characters the player lacks.
        var currentOwnedCharacters = SaveManager.Instance.GetAllOwnedCharacters();
        foreach (var character in currentOwnedCharacters)
        {
            needCharacterIDs.Remove(character);
        }


        for (int i = 0; i < needCharacterIDs.Count; i++)
        {
            Character = needCharacterIDs[i];
            SaveManager.Instance.AddOwnedCharacter(Character);
        }


        var message = LanguageManager.Instance.GetTextValue("Popup.Purchase.Success");
        var okButton = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info,
            message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { okButton },
            (index) => { MenuSystem.popupLayer.CloseCurrent(); });

        SaveManager.Instance.SetUnlockAllCharacter(true);
        SaveManager.Instance.SetUnlockCharacter12(true);
        RefreshItems();
    }

    /// <summary>
    /// Grants the zodiac characters, shows a success popup, then sets the flag that hides
    /// UnlockCharacter12 in CreateItem and in the bundle checks.
    /// </summary>
    public void UnlockCharacter12()
    {
        this.ReallyUnlock12Character();
        var message = LanguageManager.Instance.GetTextValue("Popup.Purchase.Success");
        var okButton = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info,
            message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { okButton },
            (index) => { MenuSystem.popupLayer.CloseCurrent(); });

        SaveManager.Instance.SetUnlockCharacter12(true);
        RefreshItems();
    }

    /// <summary>
    /// Records the shield both through the ExpandSave value of 1 and through the boolean flag that
    /// IsPermanentShield reads for item filtering.
    /// </summary>
    public void PermanentShield()
    {
        SaveManager.Instance.ExpandSave_Set_PermanentShield(1);

        var message = LanguageManager.Instance.GetTextValue("Popup.Purchase.Success");
        var okButton = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info,
            message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { okButton },
            (index) => { MenuSystem.popupLayer.CloseCurrent(); });

        SaveManager.Instance.SetPermanentShield(true);
        RefreshItems();
    }

    public void Exchange()
    {
        Plugin_Miririo.Exchange();
    }

    /// <summary>
    /// Grants the GodOfWealth character, which makes CreateItem hide its offer on the rebuild. The
    /// popup uses fixed text rather than a LanguageManager key.
    /// </summary>
    public void GetGodOfWealthSkin()
    {
        SaveManager.Instance.AddOwnedCharacter(CharacterId.GodOfWealth);

        var message = "恭喜您获得财神皮肤";
        var okButton = "确定";
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info,
            message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { okButton },
            (index) => { MenuSystem.popupLayer.CloseCurrent(); });
        RefreshItems();
    }

    /// <summary>
    /// Collects the twelve listed zodiac ids present in the database, drops those already owned and
    /// grants the rest. It shows no popup and sets no flag; callers do both.
    /// </summary>
    public void ReallyUnlock12Character()
    {
        var myownCharacter = Database.Instance.GetAllCharacters();
        var needCharacterIDs = new List<CharacterId>();


        for (int i = 0; i < myownCharacter.Length; i++)
        {
            if (myownCharacter[i].id == CharacterId.Rat || myownCharacter[i].id == CharacterId.Ox ||
                myownCharacter[i].id == CharacterId.Tiger || myownCharacter[i].id == CharacterId.Rabbit ||
                myownCharacter[i].id == CharacterId.Dragon || myownCharacter[i].id == CharacterId.Snake ||
                myownCharacter[i].id == CharacterId.Horse || myownCharacter[i].id == CharacterId.Goat ||
                myownCharacter[i].id == CharacterId.Monkey || myownCharacter[i].id == CharacterId.Rooster ||
                myownCharacter[i].id == CharacterId.Dog || myownCharacter[i].id == CharacterId.Pig)
            {
                var characterConfig = Database.Instance.GetBallPrefab(myownCharacter[i].id);

                needCharacterIDs.Add(myownCharacter[i].id);
            }
        }


        var currentOwnedCharacters = SaveManager.Instance.GetAllOwnedCharacters();
        foreach (var character in currentOwnedCharacters)
        {
            needCharacterIDs.Remove(character);
        }


        for (int i = 0; i < needCharacterIDs.Count; i++)
        {
            Character = needCharacterIDs[i];
            SaveManager.Instance.AddOwnedCharacter(Character);
        }
    }

    /// <summary>
    /// Builds a gift pool of weighted units. The coin unit is always added so the pool is never
    /// empty, and a skin unit is added only while that skin is unowned, so the draw never grants a
    /// duplicate. message is set only inside the unit actions, so the popup text comes from
    /// whichever action the draw runs.
    /// </summary>
    public void GetBox0Award()
    {
        
        string message = null;
        var okButton = "确定";

        var giftpool = new ElmeTia.GiftPool();
        giftpool.AddGiftUnit(new ElmeTia.GiftUnit(20, () => { SaveManager.Instance.AddCoinsOutsideOfStage(300); message = "恭喜您获得300金币"; }));
        if (!SaveManager.Instance.HasOwnedCharacter(CharacterId.Kid))
        {giftpool.AddGiftUnit(new ElmeTia.GiftUnit(30, () =>{ SaveManager.Instance.AddOwnedCharacter(CharacterId.Kid);message = "恭喜您获得小孩皮肤"; }));}
        if (!SaveManager.Instance.HasOwnedCharacter(CharacterId.Bulb))
        {giftpool.AddGiftUnit(new ElmeTia.GiftUnit(15, () =>{ SaveManager.Instance.AddOwnedCharacter(CharacterId.Bulb);message = "恭喜您获得等灯泡皮肤"; }));}
        if (!SaveManager.Instance.HasOwnedCharacter(CharacterId.Rat))
        {giftpool.AddGiftUnit(new ElmeTia.GiftUnit(15, () =>{ SaveManager.Instance.AddOwnedCharacter(CharacterId.Rat);message = "恭喜您获得老鼠皮肤"; }));}
        if (!SaveManager.Instance.HasOwnedCharacter(CharacterId.SantaClaus))
        { giftpool.AddGiftUnit(new ElmeTia.GiftUnit(5, () => { SaveManager.Instance.AddOwnedCharacter(CharacterId.SantaClaus); message = "恭喜您获得圣诞雪人皮肤"; })); }
       
        // Ranges are assigned after every unit is added and before the draw, which is the call
        // order this pool is used with here.
        giftpool.AssignGfitUnitRange();
        giftpool.DoDrawLottery();
        
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info,message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { okButton }, 
            (index) => { MenuSystem.popupLayer.CloseCurrent(); });
        
        RefreshItems();
    }

    /// <summary>
    /// Same pattern as GetBox0Award, but every unit gets the same first argument of 1. The 900-coin
    /// unit is always present, and each permanent reward is added only while the player lacks it.
    /// </summary>
    public void GetBox1Award()
    {
       
        string message = null;
        var okButton = "确定";
        
        var giftpool = new ElmeTia.GiftPool();
        giftpool.AddGiftUnit(new ElmeTia.GiftUnit(1, () => { SaveManager.Instance.AddCoinsOutsideOfStage(900); message = "恭喜您获取900金币"; }));
        if (!SaveManager.Instance.IsFreeCheckpointsGranted()){ 
            giftpool.AddGiftUnit(new ElmeTia.GiftUnit(1, () => { SaveManager.Instance.SetFreeCheckpoints(true);message = "恭喜您获得永久免费复活"; }));
        }
        if (!SaveManager.Instance.IsPermanentShield()){
            giftpool.AddGiftUnit(new ElmeTia.GiftUnit(1, () => { SaveManager.Instance.SetPermanentShield(true);message = "恭喜您获得永久3盾牌";}));
        }
        if (!SaveManager.Instance.IsUnlockCharacter12()){
            // Like UnlockCharacter12, this sets the flag as well as granting the characters, so
            // the related items hide on the rebuild.
            giftpool.AddGiftUnit(new ElmeTia.GiftUnit(1, () => { ReallyUnlock12Character();SaveManager.Instance.SetUnlockCharacter12(true);message = "恭喜您解锁12生肖皮肤"; }));
        }
        if (!SaveManager.Instance.HasOwnedCharacter(CharacterId.GodOfWealth)){
            giftpool.AddGiftUnit(new ElmeTia.GiftUnit(1, () =>{ SaveManager.Instance.AddOwnedCharacter(CharacterId.GodOfWealth);message = "恭喜您获得财神皮肤"; }));
        }

        giftpool.AssignGfitUnitRange();
        giftpool.DoDrawLottery();
        
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info,message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { okButton }, 
            (index) => { MenuSystem.popupLayer.CloseCurrent(); });
        
        RefreshItems();
    }

    /// <summary>
    /// Grants the Ox character and a fixed 2021 coins, shows fixed-text popup, then rebuilds the
    /// list.
    /// </summary>
    public void GetTenYearsAward()
    {
        SaveManager.Instance.AddOwnedCharacter(CharacterId.Ox);
        SaveManager.Instance.AddCoinsOutsideOfStage(2021);
        var message = "恭喜您获得十周年礼包";
        var okButton = "确定";
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info,
            message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { okButton },
            (index) => { MenuSystem.popupLayer.CloseCurrent(); });

        RefreshItems();
    }

    /// <summary>
    /// Grants free checkpoints, the permanent shield and 510 coins, and records the
    /// giu_Activity61Pack pref as 1.
    /// </summary>
    public void GetPack61Gift()
    {
        SaveManager.Instance.SetFreeCheckpoints(true);
        SaveManager.Instance.SetPermanentShield(true);
        SaveManager.Instance.AddCoinsOutsideOfStage(510);
        PlayerPrefs.SetInt("giu_Activity61Pack", 1);
        var message = "恭喜您获得六一礼包";
        var okButton = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info,
            message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { okButton },
            (index) => { MenuSystem.popupLayer.CloseCurrent(); });

        RefreshItems();
    }

    /// <summary>
    /// Stores the current time as the last purchase time, which CreateItem compares with 30 days to
    /// show the OneMonthTip, and grants the Burden character.
    /// </summary>
    public void BuyOneMonthNoADItem()
    {
        SaveManager.Instance.ExpandSave_Set_LastBuyGoods(System.DateTime.Now);
        SaveManager.Instance.AddOwnedCharacter(CharacterId.Burden);
        var message = "恭喜您成功解锁一个月无广告，伯登皮肤";
        var okButton = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info,
            message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { okButton },
            (index) => { MenuSystem.popupLayer.CloseCurrent(); });

        RefreshItems();
    }

    /// <summary>
    /// Grants checkpoints, shield and 500 coins, and stamps the last-buy time. Setting giu_TDBF to
    /// 1 makes CreateItem hide both TDBF variants on the rebuild below.
    /// </summary>
    public void GetPackTDBFv1Gift()
    {
        SaveManager.Instance.SetFreeCheckpoints(true);
        SaveManager.Instance.SetPermanentShield(true);
        SaveManager.Instance.AddCoinsOutsideOfStage(500);
        SaveManager.Instance.ExpandSave_Set_LastBuyGoods(System.DateTime.Now);
        PlayerPrefs.SetInt("giu_TDBF", 1);
        var message = "恭喜您获得端午节礼包";
        var okButton = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info,
            message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { okButton },
            (index) => { MenuSystem.popupLayer.CloseCurrent(); });

        RefreshItems();
    }

    /// <summary>
    /// Same grants as the v1 gift, except it does not touch the last-buy time, so the OneMonthTip
    /// is unaffected.
    /// </summary>
    public void GetPackTDBFv2Gift()
    {
        SaveManager.Instance.SetFreeCheckpoints(true);
        SaveManager.Instance.SetPermanentShield(true);
        SaveManager.Instance.AddCoinsOutsideOfStage(500);
        PlayerPrefs.SetInt("giu_TDBF", 1);
        var message = "恭喜您获得端午节礼包";
        var okButton = LanguageManager.Instance.GetTextValue("Popup.Generic.Ok");
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info,
            message, 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { okButton },
            (index) => { MenuSystem.popupLayer.CloseCurrent(); });

        RefreshItems();
    }
}
