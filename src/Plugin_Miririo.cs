/*
 * Bridges the Unity game and an Android activity object: it forwards purchases, ads, analytics,
 * missions and cloud-save requests to that object, and turns the string callbacks it receives back
 * into rewards, UI popups and save-file changes. Awake fetches the activity into the static
 * _plugin, and every outgoing call goes through it, so Awake must run first. Purchase-style
 * callbacks (BuySuccess, BuDan_1, ExchangeSuccess) all reach GetAward, which grants items by
 * product id and then logs a discount event. The cloud-save methods share the UID and the
 * isPassiveLoad, isPassiveSave and hasDelayEvent flags, and chain timed popup coroutines that
 * decide whether cloud data overwrites, replaces or defers to the local save.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using LitJson;

public class Plugin_Miririo : MonoBehaviour
{
    /// <summary>
    /// Java activity handle fetched once in GetAndroidInstance; every Call below goes through it,
    /// so it must be set before any of them run.
    /// </summary>
    public static AndroidJavaObject _plugin;
    public static Plugin_Miririo pInstance;
    /// <summary>
    /// Chosen before a rewarded video is shown; ShowAdFinish reads it to pick the reward and then
    /// clears it.
    /// </summary>
    public static string adType = string.Empty;
    /// <summary>
    /// Last id passed to BuDan; nothing in this class reads it back.
    /// </summary>
    public static string buDanId = string.Empty;
    /// <summary>
    /// Character to grant when an ad of type "character" finishes; ShowAdFinish resets it to
    /// CharacterId.Blob afterwards.
    /// </summary>
    public static CharacterId characterId;
    /// <summary>
    /// Set to "0" by LoadChannelSetting once its web request finishes.
    /// </summary>
    public static string adLock;
    public static string interProbability;
    public static int startInt;
    public static string channel = string.Empty;
    /// <summary>
    /// Address requested by LoadChannelSetting.
    /// </summary>
    public static string url = "http://config-host.example/configproject/GiveItUp/GiveItUp_4.8.0.json";

    public static Plugin_Miririo Instance
    {
        get
        {
            // Lazy lookup: pInstance is assigned only here, so the first access searches the
            // scene, and the result stays null if no Plugin_Miririo exists.
            if(pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<Plugin_Miririo>();
            }
            return pInstance;
        }
    }

    /// <summary>
    /// Cloud account id; LoginCallBack and ExchangeLoginAccount set it, and the cloud-save flow
    /// compares it with the UID stored in the local save to tell whose save is on the device.
    /// </summary>
    private string uid;
    public string UID { get => uid; set => uid = value; }
    /// <summary>
    /// 单游戏 SDK 存储 器 = this
    /// 多游戏 项目中 此部分不用公开，可封装 
    /// </summary>
	public string cs_fileName = "giu";
    /// <summary>
    /// 单游戏 
    /// 前缀-版本.用不超过十个长度字符代替
    /// 语言-(EN)，简体(ZH),繁体(ZHT)
    /// </summary>
    public string cs_version = "10002256";

    #region LoginParams
    /// <summary>
    /// The four constants in this region are passed in this order, after the user's open id, to
    /// doAndroidCloudLogin.
    /// </summary>
    public const string cs_userAppID = "YOUR_APP_ID";
    public const string cs_token = "YOUR_PARTNER_ID"; // 厂商游戏ID 
    public const string cs_userChannel = "4.8.6";
    public const string cs_sign = "YOUR_APP_KEY";
    #endregion


    /// <summary>
    /// 延迟的时间调用 
    /// </summary>
    public bool hasDelayEvent;

    /// <summary>
    /// 被动上传 
    /// </summary>
    public bool isPassiveSave;

    /// <summary>
    /// 被动下载
    /// </summary>     
    public bool isPassiveLoad;

    /// <summary>
    /// Only declared and serialized here; no method in this class reads isDebug.
    /// </summary>
    [Header("是否开启Debug")]
    //关闭SDK的Debug
    public bool isDebug;
    /// <summary>
    /// 打开游戏时判断当前玩家是否登录云存储
    /// </summary>
    [Header("是否登录云存")]
    public bool isLoginCloudSave;

    /// <summary>
    /// Set true by LoginCallBack; no method in this class resets it.
    /// </summary>
    public static bool ifLogin;

    private void Awake()
    {
        // Must come first, because LoadChannelSetting and every other bridge call depend on
        // _plugin being set.
        GetAndroidInstance();
        // Starts with a fixed channel name; GetChannel later restarts the same coroutine with the
        // channel reported by the device.
        StartCoroutine(LoadChannelSetting("oppo"));
        // Keeps this component across scene loads, so callbacks that arrive after a scene change
        // still find it.
        DontDestroyOnLoad(this);

    }

    /// <summary>
    /// 获取安卓Activity 的单例
    /// </summary>
    public void GetAndroidInstance()
    {
        // The using block disposes only the class handle; the instance returned by the static
        // getInstance stays alive in _plugin.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.dalbetra.game.MainActivity")) {
            _plugin = jc.CallStatic<AndroidJavaObject>("getInstance");
        }
    }

    /// <summary>
    /// When a cloud-save login happened this session, exit is deferred to Pop3_1Cor, which offers
    /// to upload first; otherwise the game exits at once. isChannelPid is only logged.
    /// </summary>
    public void Exit(bool isChannelPid)
    {
        print("[UNITY_EDITOR]->Exit()->" + isChannelPid + "isLoginCloudSave: " + isLoginCloudSave);

        if (isLoginCloudSave)
        {
            StartCoroutine(Pop3_1Cor());
        }
        else {
            Exit();
        }        
    }
    void Exit()
    {
        _plugin.Call("ExitGame", new object[] { });
    }


	/// <summary>
	/// 购买，只涉及渠道情况
	/// </summary>
	public void Buy(string SavePid)
	{
        // Single-argument form of purchaseProduct; BuyFreedom calls the same Java method name with
        // seven strings, and the argument count picks the Java overload.
        _plugin.Call("purchaseProduct", new object[] { SavePid });
	}


	public void BuyFreedom(string strProductId, string strProductDescription, string fPrice, string useID, string specialID, string SamsungID, string XiaomiID)
	{
        _plugin.Call("purchaseProduct", strProductId, strProductDescription, fPrice, useID, specialID, SamsungID, XiaomiID);
	}

	/// <summary>
	/// 如果购买成功那么付款成功
	/// </summary>
	/// <param name="SavePid">Save pid.</param>
	void BuySuccess(string SavePid)
	{
		// A successful payment grants its item through the same GetAward path used by BuDan_1 and
		// ExchangeSuccess.
		GetAward (SavePid);
	}

	/// <summary>
	/// Expects a JSON object holding a PlayerUid field; the field is converted to a string and
	/// becomes UID.
	/// </summary>
	public void LoginCallBack(string s){
        Debug.Log("LoginSuccess");
        ifLogin = true;

        Debug.Log("LoginSucess -> gotInof : "+s);

        JsonReader jsonReader = new JsonReader(s);
        JsonData jsonData = JsonMapper.ToObject(jsonReader);

        // Throws if PlayerUid is absent, which leaves ifLogin true but UID unchanged.
        UID = jsonData["PlayerUid"].ToString();

        Debug.Log("tagCloudSave: || 安卓登录成功  UID: " + UID);
	}


    public void BuDan(string s)
    {
        Debug.Log("supplementPurchase buDanId : " + s);
        buDanId = s;
        Debug.Log("buDanId: " + buDanId);
        return;
    }

    public void GetPayCheck()
    {
        _plugin.Call("PayCheck");
    }

    /// <summary>
    /// Grants the item named by s through GetAward, the same reward path a normal purchase takes.
    /// </summary>
    public void BuDan_1(string s)
    {
        GetAward(s);
        return;
    }

    /// <summary>
	/// 购买失败.
	/// </summary>
	/// <param name="none">None.</param>
	void BuyFail(string none)
    {
        if (none != null)
        {
            switch (none)
            {
                case "FreeCheckpoints":
                    break;
                case "UnlockAllCharacter":
                    break;
                case "SmallCoinPack":
                    break;
                case "MediumCoinPack":
                    break;
                case "LargeCoinPack":
                    break;
                case "FreeCheckpoints_1":
                    break;
                case "PermanentShield":
                    break;
                case "UnlockCharacter12":
                    break;
                case "CoinGift":
                    break;
                case "FreeCheckpointsGift":
                    break;
                case "PermanentShieldGift":
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Static, so it needs only _plugin; a later ExchangeSuccess call delivers the resulting key to
    /// GetAward.
    /// </summary>
    public static void Exchange()
    {
        _plugin.Call("Exchange");
    }


    public void ExchangeSuccess(string key)
    {
        GetAward(key);
    }

    //游戏内公告
    public static void Message(string unitynews)
    {
        _plugin.Call("Message", new object[] { unitynews }); 

    }

    /// <summary>
    /// Maps a product id to its reward. Ids with a D90_, D80_ or D70_ prefix grant the same item as
    /// the bare id, and DiscountManDian adds the discount event afterwards. Example:
    /// "D80_SmallCoinPack" adds storeCoinsConfig.smallCoins, logs the coin-gift event, then logs
    /// the 80 event. Unknown ids and null grant nothing.
    /// </summary>
    void GetAward(string _value)
    {
        if (_value != null) {
            switch (_value) {
            case "FreeCheckpoints":
            case "D90_FreeCheckpoints":
            case "D80_FreeCheckpoints":
            case "D70_FreeCheckpoints":
                //旧的免费续关礼包
                StoreGui.instance.GrantFreeCheckpoints();
                break;
            case "UnlockAllCharacter":
            case "D90_UnlockAllCharacter":
            case "D80_UnlockAllCharacter":
            case "D70_UnlockAllCharacter":
                StoreGui.instance.UnlockAllCharacter();
                break;
            case "SmallCoinPack":
            case "D90_SmallCoinPack":
            case "D80_SmallCoinPack":
            case "D70_SmallCoinPack":
                StoreGui.instance.AddCoins(ConfigDatabase.Instance.storeCoinsConfig.smallCoins);
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_buy_coinGift.ToString(), "购买金币礼包的人数", "无");
                break;
            case "MediumCoinPack":
            case "D90_MediumCoinPack":
            case "D80_MediumCoinPack":
            case "D70_MediumCoinPack":
                StoreGui.instance.AddCoins(ConfigDatabase.Instance.storeCoinsConfig.mediumCoins);
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_buy_coinGift.ToString(), "购买金币礼包的人数", "无");
                break;
            case "LargeCoinPack":
            case "D90_LargeCoinPack":
            case "D80_LargeCoinPack":
            case "D70_LargeCoinPack":
                StoreGui.instance.AddCoins(ConfigDatabase.Instance.storeCoinsConfig.largeCoins);
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_buy_coinGift.ToString(), "购买金币礼包的人数", "无");
                break;
            case "FreeCheckpoints_1":
                //旧的免费续关按钮
                ResultsGui.instance.ButtonPurchaseCheckpointPressed();
                break;
            case "PermanentShield":
            case "D90_PermanentShield":
            case "D80_PermanentShield":
            case "D70_PermanentShield":
                StoreGui.instance.PermanentShield();
                break;
            case "UnlockCharacter12":
            case "D90_UnlockCharacter12":
            case "D80_UnlockCharacter12":
            case "D70_UnlockCharacter12":
                StoreGui.instance.UnlockCharacter12();
                break;
            case "CoinGift":
                // The Gift cases first mark their gift as bought in the save, then grant the item;
                // the order keeps the flag and the item together in one callback.
                SaveManager.Instance.ExpandSave_Set_GIFT (1);
                GiftGui.instance.AddCoins (1000);
                break;
            case "FreeCheckpointsGift":
                SaveManager.Instance.ExpandSave_Set_GIFT_1 (1);
                StoreGui.instance.GrantFreeCheckpoints ();
                GiftGui.instance.ButtonBackToPreviousScreen ();
                break;
            case "PermanentShieldGift":
                SaveManager.Instance.ExpandSave_Set_GIFT_2 (1);
                StoreGui.instance.PermanentShield ();
                GiftGui.instance.ButtonBackToPreviousScreen ();
                break;
            case "PaymentReward":
                // Grants 200 coins and sets the shield count for the next level to 3, then
                // CoinChanged refreshes the coin display.
                SaveManager.Instance.AddCoinsOutsideOfStage(200);
                SaveManager.Instance.SetPlayerNextLevelShieldCount(3);
                CheckGameStatus.Instance.CoinChanged();
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_pop_PaymentReward_receive.ToString(), "玩家领取付费奖励的人数", "无");
                break;
            case "PassTutorial":
                SaveManager.Instance.AddOwnedCharacter(CharacterId.Kid);
                SaveManager.Instance.AddCoinsOutsideOfStage(200);
                // Requires a PassTutorialPopup in the scene; FindObjectOfType returns null
                // otherwise, and the call would throw.
                FindObjectOfType<PassTutorialPopup>().PurChaseSuccess();
                CheckGameStatus.Instance.CoinChanged();
                break;
            case "T1PackagedGoods0":
                StoreGui.instance.GrantFreeCheckpoints();
                StoreGui.instance.PermanentShield();
                // BlindPopupBuy picks which analytics event this purchase counts toward: 0 means a
                // store purchase, any other value means the daily-deal popup. It is reset to 0
                // afterwards, so the next purchase counts as a store one unless the flag is set
                // again.
                if (PlayerPrefs.GetInt("BlindPopupBuy", 0) == 0)
                {
                    Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_store_buy_packageGift0.ToString(), "购买合并礼包0的人数", "无");
                }
                else
                {
                    Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_popCheap_BuySuccess.ToString(), "每日特价弹窗购买成功", "无");
                }
                PlayerPrefs.SetInt("BlindPopupBuy", 0);
                break;
            case "T1PackagedGoods1":
                StoreGui.instance.GrantFreeCheckpoints();
                StoreGui.instance.UnlockAllCharacter();
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_store_buy_packageGift1.ToString(), "购买合并礼包1的人数", "无");
                break;
            case "T1PackagedGoods2":
                StoreGui.instance.PermanentShield();
                StoreGui.instance.UnlockAllCharacter();
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_store_buy_packageGift2.ToString(), "购买合并礼包2的人数", "无");
                break;
            case "svCoin1200":
            case "svCoin0800":
            case "svCoin0400":
            case "svBulb_0":
            case "svBurden_0":
            case "svPlazma_0":
            case "svSirius_0":
            case "svSpeedy_0":
                //美女换皮
                GiftPackGui.Instance.BuySuccessCallback(_value);
                break;
            case "TheGodOfWealthFree":
                ArtSignInGui.Instance.BuyMoreRewads_Success_Callback();
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_cn_godOfWealth_discountBuy.ToString(), "财神皮肤折扣购买人数", "无");
                break;
            case "TheGodOfWealth":
                StoreGui.instance.GetGodOfWealthSkin();
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_cn_godOfWealth_buy.ToString(), "财神皮肤购买人数", "无");
                break;
            case "BlindBox0":
                StoreGui.instance.GetBox0Award();
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_sf_blindBox0.ToString(), "获取2021春节盲盒0人数", "无");
                break;
            case "BlindBox1":
                StoreGui.instance.GetBox1Award();
                break;
            case "TenYearsMemoryPack":
                StoreGui.instance.GetTenYearsAward();
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_ty_tenYearsPack.ToString(), "十周年活动礼包", "无");
                break;
            case "Activity51Pack":
                StoreGui.instance.GetPack61Gift();
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_Activity61Pack.ToString(), "六一活动礼包", "无");
                break;
            case "OneMonthNoAd":
                StoreGui.instance.BuyOneMonthNoADItem();
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_oneMonthNoAd.ToString(), "一个月免广告商品", "无");
                break;
            case "TDBFv1":
                StoreGui.instance.GetPackTDBFv1Gift();
                TriggerManDian(Statistics.TDBFv1.ToString(), "端午节礼包有广告12", "无");
                break;
            case "TDBFv2":
                StoreGui.instance.GetPackTDBFv1Gift();
                TriggerManDian(Statistics.TDBFv2.ToString(), "端午节礼包无广告10", "无");
                break;
            default:
                break;
            }
        }
        // Runs for every id, including null and unmatched ones; DiscountManDian itself ignores
        // anything without a discount prefix.
        DiscountManDian(_value);
       
    }

    public void StartMission(string missionID)
    {

        _plugin.Call("StartMission", new object[] { missionID });

    }

    public void EndMission(string missionID, string reason)
    {

        _plugin.Call("EndMission", new object[] { missionID, reason });

    }

    /// <summary>
    /// trigger 打点
    /// </summary>
    /// <param name="title">打点名字</param>
    /// <param name="datas">数据</param>
    public void TDAction(string title, Dictionary<string, string> datas)
    {
        // Serializes the pairs as two parallel arrays in dictionary order, e.g. {"a":"b"} becomes
        // {"keys":["a"],"values":["b"]}, and sends them to TDAction as a JSON string along with
        // the title.
        JsonData jd = new JsonData();
        JsonData keys = new JsonData();
        JsonData values = new JsonData();
        foreach (var item in datas)
        {
            keys.Add(item.Key);
            values.Add(item.Value);
        }
        jd["keys"] = keys;
        jd["values"] = values;
        Debug.Log("[TDAction]" + title + " " + jd.ToJson());
        _plugin.Call("TDAction", title, jd.ToJson());
    }

    /// <summary>
    /// Wraps one key/value pair in a dictionary for TDAction; every event in this class passes "无"
    /// as the value.
    /// </summary>
    public void TriggerManDian(string title, string key, string value)
    {
        Dictionary<string, string> _tmp = new Dictionary<string, string>();
        _tmp.Add(key, value);
      
        TDAction(title, _tmp);
    }
    /// <summary>
    /// 参数  商品产品id  按不同折扣打点
    /// </summary>
    /// <param name="product">商品产品id</param>
    public void DiscountManDian(string product)
    {
        // Sorts the D90_, D80_ and D70_ product ids into three events, one per discount level.
        // Some listed ids, such as the RemoveAds and UnlockPack ones, get no case in GetAward, so
        // for them this event is all that happens.
        if (product != null)
        {
            switch (product)
            {
                case "D90_UnlockPack2":
                case "D90_SmallCoinPack":
                case "D90_MediumCoinPack":
                case "D90_LargeCoinPack":
                case "D90_RemoveAds":
                case "D90_FreeCheckpoints":
                case "D90_UnlockPack3":
                case "D90_UnlockAll":
                case "D90_UnlockAllCharacter":
                case "D90_PermanentShield":
                case "D90_UnlockCharacter12":
                    TriggerManDian(Statistics.giu_trigger_discount_90_buy.ToString(), "触发九折并且购买的人数", "无");
                    break;
                case "D80_UnlockPack2":
                case "D80_SmallCoinPack":
                case "D80_MediumCoinPack":
                case "D80_LargeCoinPack":
                case "D80_RemoveAds":
                case "D80_FreeCheckpoints":
                case "D80_UnlockPack3":
                case "D80_UnlockAll":
                case "D80_UnlockAllCharacter":
                case "D80_PermanentShield":
                case "D80_UnlockCharacter12":
                    TriggerManDian(Statistics.giu_trigger_discount_80_buy.ToString(), "触发八折并且购买的人数", "无");
                    break;
                case "D70_UnlockPack2":
                case "D70_SmallCoinPack":
                case "D70_MediumCoinPack":
                case "D70_LargeCoinPack":
                case "D70_RemoveAds":
                case "D70_FreeCheckpoints":
                case "D70_UnlockPack3":
                case "D70_UnlockAll":
                case "D70_UnlockAllCharacter":
                case "D70_PermanentShield":
                case "D70_UnlockCharacter12":
                    TriggerManDian(Statistics.giu_trigger_discount_70_buy.ToString(), "触发七折并且购买的人数", "无");
                    break;
                default:
                    break;
            }
        }
    }

    public void ShowVideoAd()
    {
        UnityEngine.Debug.Log("unity call middle  ShowVideoAd");
        _plugin.Call("showVideoAd");
    }

    public void LoadVideoAd()
    {
        UnityEngine.Debug.Log("unity call middle  LoadVideoAd");
        _plugin.Call("loadVideoAd");
    }
    /// <summary>
    /// The four video callbacks only log and forward the info string unchanged to ADMgr.
    /// </summary>
    public void onVideoCompleted(string _info)
    {
        UnityEngine.Debug.Log("AD  onVideoCompleted  Callback--->  " + _info);
        ADMgr.Instance.onVideoCompleted(_info);
    }

    public void onLoadVideoOk(string _info)
    {
        UnityEngine.Debug.Log("AD  onLoadVideoOk  Callback--->  " + _info);
        ADMgr.Instance.onLoadVideoOk(_info);
    }

    public void onClosedVideoView(string _info)
    {
        UnityEngine.Debug.Log("AD  onClosedVideoView  Callback--->  " + _info);
        ADMgr.Instance.onClosedVideoView(_info);
    }

    public void onVideoFailed(string _info)
    {
        UnityEngine.Debug.Log("AD  onVideoFailed  Callback--->  " + _info);
        ADMgr.Instance.onVideoFailed(_info);
    }

    public void Continues()
    {
        ResultsGui.instance.GoOn();
    }

    public void VideoLoadFiled(string s)
    {
        ResultsGui.instance.VideoFiled();
    }

    /// <summary>
    /// The first ad reward is always 50 coins, recorded by a save flag. After that, Next(0,100)
    /// gives 0–99, so values below 90 (90 of 100) grant 5–10 coins (upper bound of Next is
    /// exclusive), and the other 10% grant 10–50 coins.
    /// </summary>
    public void ADGetCoins()
    {
        if (SaveManager.Instance.ExpandSave_Get_firstGetCoinsForAD() != 1)
        {
            GiftGui.instance.AddCoins_ad(50);
            SaveManager.Instance.ExpandSave_Set_firstGetCoinsForAD(1);

        }
        else
        {
            System.Random o = new System.Random();
            int high = o.Next(0, 100);

            if (high < 90)
            {
                System.Random p = new System.Random();
                int lone = p.Next(5, 11);

                GiftGui.instance.AddCoins_ad(lone);
            }
            else
            {
                System.Random q = new System.Random();
                int hitem = q.Next(10, 51);

                GiftGui.instance.AddCoins_ad(hitem);
            }
            
        }

       
    }

    public void ADDoubleCoins()
    {
        ResultsGui.instance.DoubleAdSuccess();
    }

   

    /// <summary>
    /// Rewards the ad by the kind stored in adType. Because adType is cleared at the end, a
    /// repeated finish callback with no new adType grants nothing.
    /// </summary>
    public void ShowAdFinish(string s)
    {
        if (adType == "doublecoins")
        {
            ADDoubleCoins();
        }
        if (adType == "relive")
        {
            Continues();
        }
        if (adType == "getcoin")
        {
            ADGetCoins();
        }
        if (adType == "character")
        {
            // Grants the character picked before the ad, then resets characterId so a stale id is
            // not reused.
            CharacterSelectGui.instance.InitiatePurchase(characterId);
            characterId = CharacterId.Blob;
        }
        if (adType == "oneShield")
        {
            IngameGui.instance.OneShield();
        }
        if (adType == "success_10")
        {
            ResultsGui.instance.AddCoins(10);
        }
        if (adType == "dayGift")
        {
            // Records today as yyyy-MM-dd so the save knows the daily gift was taken, then gives
            // 20 coins.
            string time = System.DateTime.Now.ToString("yyyy-MM-dd");
            SaveManager.Instance.ExpandSave_Set_DAY_GIFT(time);
            GiftGui.instance.AddCoins_ad(20);
        }
        adType = string.Empty;
    }

    /// <summary>
    /// True when the current hour (0–23) falls in the window from startTime up to but not including
    /// endTime. If startTime &gt; endTime the window wraps past midnight; for example 22 to 6
    /// matches hours 22, 23 and 0–5. Equal bounds match no hour, so with both at 0 it returns
    /// false.
    /// </summary>
    public bool IfADShowTime()
    {
        int startTime = 0;
        int endTime = 0;
        int time = int.Parse(System.DateTime.Now.ToString("HH"));
        if (startTime < endTime)
        {

            if (time >= startTime && time < endTime)
            {
                return true;
            }
        }
        else if (startTime > endTime)
        {
            if (time >= startTime || time < endTime)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Stores the switch string in the save as is, without parsing it.
    /// </summary>
    public void getVideoSwitch(string s)
    {
        SaveManager.Instance.ExpandSave_Set_VideoSwitch(s);
    }

    /// <summary>
    /// Stores the channel in the static field, then reloads settings for it; the coroutine's
    /// parameter hides that field.
    /// </summary>
    public void GetChannel(string s)
    {
        channel = s;

        StartCoroutine(LoadChannelSetting(channel));
    }
    /// <summary>
    /// Waits for the request to finish, frees it, then sets adLock and interProbability to "0"
    /// whatever the response holds.
    /// </summary>
    IEnumerator LoadChannelSetting(string channel)
    {
        WWW w = new WWW(url);
        yield return w;
        w.Dispose();

        adLock = "0";
        interProbability = "0";

    }

    #region CloudSaveSDK

    /// <summary>
    /// 安卓登录 
    /// </summary>
    public void DoAndroidLogin() {
        _plugin.Call("doAndroidLogin");
    }

    /// <summary>
    /// 安卓云登录
    /// </summary>
    public void DoAndroidCloudLogin(string userOpenID) {
        Debug.Log("tagCloudSave : ||   login    uid : "+UID+ "存档的UID ：  "+ SaveManager.Instance.PlayerSave_Get_UID()); 
        // The user's open id comes first, followed by the four LoginParams constants.
        _plugin.Call("doAndroidCloudLogin", userOpenID, cs_userAppID, cs_token, cs_userChannel, cs_sign);

    }

    /// <summary>
    /// 安卓云上传 
    /// </summary>
    public void DoAndroidCloudSave(string fileName, string version, byte[] backdata) {
        Debug.Log("tagCloudSave : ||   save    uid : " + UID + "存档的UID ：  " + SaveManager.Instance.PlayerSave_Get_UID());
        // The byte array comes from FileManager.LocalDataConvertToByteArray in Pop3_1Cor; success
        // or failure is reported through SaveSuccessUnityCallBack or SaveFailedUnityCallBack.
        _plugin.Call("doAndroidCloudSave", fileName, version, backdata);
    }

    /// <summary>
    /// 安卓云加载文件 
    /// </summary>
    public void DoAndroidCloudLoad(string fileName) {
        Debug.Log("tagCloudSave : ||   load    uid : " + UID + "存档的UID ：  " + SaveManager.Instance.PlayerSave_Get_UID());
 
        // The outcome arrives through LoadSuccessUnityCallBack or LoadFailedUnityCallBack, which
        // check isPassiveLoad to handle the automatic case.
        _plugin.Call("doAndroidCloudLoad", fileName); 

    }

    /// <summary> 
    /// 被动下载 
    /// </summary>
    public void PassiveLoad() {
        // Clears the deferred-login flag and marks the next load result as automatic, so the load
        // callbacks ask the player before overwriting anything.
        hasDelayEvent = false; 
        isPassiveLoad = true;
        Debug.Log("tagCloudSave : ||  ####--  云存   -- #### 开启被动下载  ");

        if (SaveManager.Instance == null) { 
            Debug.LogError("此时SaveManager 还未加载出来");
            return; 
        }

        if (FileManager.HasLocalSaveData())
        {
            // Skips the download only when a local save exists and already carries this account's
            // UID; a foreign save, or none at all, triggers a cloud load.
            if (UID == SaveManager.Instance.PlayerSave_Get_UID()) {           
                Debug.Log("tagCloudSave : ||  ####--  云存 被动上传   -- #### 本地有存档且是本人存档   ---");
                return;
            }
            else
            {
                Debug.Log("tagCloudSave : ||  ####--  云存 被动上传   -- #### 本地有存档，非本人存档   ---");
                DoAndroidCloudLoad(cs_fileName);
            }
        }else{
            Debug.Log("tagCloudSave : ||  ####--  云存 被动上传   -- #### 本地无存档   ---");
            DoAndroidCloudLoad(cs_fileName);
        }
    }

    /// <summary>
    /// 登录 回调
    /// </summary> 
    public void CloudLoginUnityCallBack(string para)
    {
        Debug.Log("tagCloudSave : ||   cloudLogin    uid : "+UID+ "存档的UID ：  "+ SaveManager.Instance.PlayerSave_Get_UID());

        // isLoginCloudSave later makes Exit offer an upload first.
        isLoginCloudSave = true;
        // If the menu engine has not started, the automatic load is only flagged through
        // hasDelayEvent instead of running now.
        if (MenuController.Instance == null || !MenuController.Instance.engineStart) {  
            hasDelayEvent = true;
        }
         
        if(MenuController.Instance != null && MenuController.Instance.engineStart)
            PassiveLoad();

    }
     
    /// <summary>
    /// 加载成功回调
    /// </summary>
    public void LoadSuccessUnityCallBack(string para)
    {
        Debug.Log("tagCloudSave : ||   loadSuccess    uid : "+UID+ "存档的UID ：  "+ SaveManager.Instance.PlayerSave_Get_UID());
        Debug.Log("tagCloudSave : ||  ####--  云存   -- #### 加载成功   ---"+para);
        Debug.Log("存档UID ： "+SaveManager.Instance.PlayerSave_Get_UID()+" UID : "+UID);

        // For an automatic load, the cloud data is not written straight away when the local save
        // is missing or belongs to another UID; the player decides in Pop2_1Cor. The flag is
        // cleared first, so later loads take the direct path.
        if (isPassiveLoad) {
            isPassiveLoad = false;
            if (FileManager.HasLocalSaveData() && SaveManager.Instance.PlayerSave_Get_UID() != UID) {
                Debug.Log("被动上传下载    本地有存档非本人操作，且有云存档");
                StartCoroutine(Pop2_1Cor(para));
                return;
            }
            if (!FileManager.HasLocalSaveData()) {
                StartCoroutine(Pop2_1Cor(para));
                return;
            }
        }

        //1. 数据写入本地
        FileManager.RefreshLocalData(para, CheckDataFileCallBack);

        //2. 刷新
        SaveManager.Instance.ReLoadArchives();

        CloudSaveGui.Instance.ShowSuccessTipText(true);

        CloudSaveGui.Instance.ResetTansStatus();
    }

    /// <summary>
    /// 加载失败回调 
    /// </summary>
    public void LoadFailedUnityCallBack(string para)
    {
        Debug.Log("tagCloudSave : ||   loadFailed    uid : "+UID+ "存档的UID ：  "+ SaveManager.Instance.PlayerSave_Get_UID());
        Debug.Log("tagCloudSave : ||  ####--  云存   -- #### 加载失败   ---para");
        if (isPassiveLoad){
            isPassiveLoad = false;
            // For an automatic load with code "-1002": if the local save belongs to another
            // account and carries no UID (null or "none"), it is adopted by writing the current
            // UID; if it carries a different UID, it is deleted. The failure popup below is still
            // shown in every case.
            if (para == "-1002") {
                if (FileManager.HasLocalSaveData() && SaveManager.Instance.PlayerSave_Get_UID() != UID) {
                    Debug.Log("被动上传下载    本地有存档非本人操作，且无云存档");
                    if (SaveManager.Instance.PlayerSave_Get_UID() == null || SaveManager.Instance.PlayerSave_Get_UID() == "none") {

                        SaveManager.Instance.PlayerSave_Set_UID(UID);
                    } else {
                        FileManager.DeleteLocalSaveData();
                     }
           
                }
                if (!FileManager.HasLocalSaveData()) {
                    Debug.Log("被动上传下载    本地无存档  --- 开始新游戏");
                }
            }
        }

        CloudSaveGui.Instance.ResetTansStatus();
        StartCoroutine(PopLoadOrSaveFailured("Load"));
    }

    /// <summary>
    /// 上传成功回调  
    /// </summary>
    public void SaveSuccessUnityCallBack(string para)
    {
        Debug.Log("tagCloudSave : ||   saveSuccess    uid : "+UID+ "存档的UID ：  "+ SaveManager.Instance.PlayerSave_Get_UID());

        Debug.Log("tagCloudSave : ||  ####--  云存   -- #### 上传成功   ");
        // The success popup appears only for the upload started from the exit prompt, and that
        // popup then exits the game.
        if (isPassiveSave) {  
            StartCoroutine(PopLoadOrSaveSuccess("Save"));
        }

        CloudSaveGui.Instance.ResetTansStatus();
        CloudSaveGui.Instance.ShowSuccessTipText(false);
    }

    /// <summary>
    /// 上传失败回调 
    /// </summary>
    public void SaveFailedUnityCallBack(string para) {
        Debug.Log("tagCloudSave : ||   saveFailed    uid : "+UID+ "存档的UID ：  "+  SaveManager.Instance.PlayerSave_Get_UID());

        if (isPassiveSave) { 
            StartCoroutine(PopLoadOrSaveFailured("Save"));
        }
        Debug.Log("tagCloudSave : ||  ####--  云存   -- #### 上传失败   ");

        CloudSaveGui.Instance.ResetTansStatus();
    }

    /// <summary>
    /// Called back by FileManager.RefreshLocalData; it reports the refresh as a load failure.
    /// </summary>
    public void CheckDataFileCallBack() {
        Debug.Log("tagCloudSave : ||   checkDataFileFailure    uid : "+UID+ "存档的UID ：  "+  SaveManager.Instance.PlayerSave_Get_UID());

        StartCoroutine(PopLoadOrSaveFailured("Load"));   
    }


    #region 弹窗-修正记录 
    /// <summary>
    /// First prompt for an account with cloud data: button 0 leads to Pop2_2Cor, which confirms
    /// overwriting the local save; button 1 leads to Pop2_6Cor, which confirms starting fresh. Both
    /// return here on "back", so the same data is kept until the player chooses.
    /// </summary>
    IEnumerator Pop2_1Cor(string data) {
        Debug.Log("tagCloudSave : ||  ####--  云存   -- ####打开 Pop2_2Cor");

        // Each popup coroutine waits one second before showing its message.
        yield return new WaitForSeconds(1);
        if (MenuController.Instance == null) { 
            Debug.Log("tagCloudSave : ||  ####--  云存   -- #### MenuController 尚未启动   ---");
        }

        MenuController.Instance.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Question, "该账号有存档记录，需要下载至云端存档到本地吗?",
             2,
             new Color[] {
                         Color.green,
                         Color.green
             },
             new string[] { "确认下载", "不，我想重新开始" },
             delegate (int button) {
                 if (button == 0) {
                     MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
                     StartCoroutine(Pop2_2Cor(data));
                 }
                 if (button == 1) {
                     MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
                     StartCoroutine(Pop2_6Cor(data));
                 }

             });
    }

    IEnumerator Pop2_2Cor(string data) {

        yield return new WaitForSeconds(1);
        MenuController.Instance.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Alert, "“确认”下载存档后会覆盖本地的存档进度，确认下载嘛?",
 
            2,
            new Color[] {
                        Color.green,
                        Color.green
            },
            new string[] { "确认", "返回" },
            delegate (int button) {
                if (button == 0) {
                    MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();

                    // Same order as LoadSuccessUnityCallBack: write the file, reload archives,
                    // then reopen the main menu to show the loaded progress.
                    FileManager.RefreshLocalData(data, CheckDataFileCallBack); //文件修正
                    SaveManager.Instance.ReLoadArchives();
                    MainMenuGui.instance.CloseThenOpen();

                    Debug.Log("tagCloudSave : ||   loadSuccess    uid : "+UID+ "存档的UID ：  "+ SaveManager.Instance.PlayerSave_Get_UID());
                }
                if (button == 1) {
                    MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
                    StartCoroutine(Pop2_1Cor(data));
                }
            });
    }

    IEnumerator Pop2_6Cor(string data) {
        yield return new WaitForSeconds(1);
        MenuController.Instance.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Alert, "重新开始之后会删除所有的本地存档，之后再次上传存档，会覆盖你的云存档，请谨慎选择。",
            2,
            new Color[] {
                        Color.green,
                        Color.green
            },
            new string[] { "确认", "返回" },
            delegate (int button) {
                if (button == 0) {
                    MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
                    // A local save with no UID (null or "none") is kept and claimed for this
                    // account rather than deleted; only a save with a different UID is removed and
                    // the menu reloaded.
                    if (SaveManager.Instance.PlayerSave_Get_UID() == null || SaveManager.Instance.PlayerSave_Get_UID() == "none") {

                        SaveManager.Instance.PlayerSave_Set_UID(UID);
                    } else {
                        FileManager.DeleteLocalSaveData();
                        SaveManager.Instance.ReLoadArchives();
                        MainMenuGui.instance.CloseThenOpen();
                   }
                }
                if (button == 1) {
                    MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
                    StartCoroutine(Pop2_1Cor(data));
                }
            });
    }


    /// <summary>
    /// Exit prompt shown when cloud login is active: button 0 quits at once; button 1 marks the
    /// upload as automatic, serializes the local save and uploads it, and SaveSuccessUnityCallBack
    /// later exits through the success popup.
    /// </summary>
    IEnumerator Pop3_1Cor() {

        Debug.Log("tagCloudSave : ||  ####--  云存   -- ####打开 Pop3_1Cor   被动上传");
        yield return new WaitForSeconds(1);
        MenuController.Instance.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Question, "您还没有上传本次游玩的存档，需需要上传存档至云端嘛?",
         2,
         new Color[] {
                     Color.green,
                     Color.green
         },
         new string[] { "直接退出", "上传存档" },
         delegate (int button) {
             if (button == 0) {
                 MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
                 Exit();
             }
             if (button == 1) {
                 MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();

                 isPassiveSave = true;
                 byte[] backData = FileManager.LocalDataConvertToByteArray();
                 Instance.DoAndroidCloudSave(Instance.cs_fileName, Instance.cs_version, backData);
             }

         });
    }

    /// <summary>
    /// The type string sets the verb: "Save" gives upload, "Load" gives download, anything else
    /// gives an empty prefix. Only after a successful "Save" does closing the popup exit the game.
    /// </summary>
    IEnumerator PopLoadOrSaveSuccess(string type) {
        yield return new WaitForSeconds(1);
        string info = string.Empty;
        if (type == "Save") { info = "上传"; }
        if (type == "Load") { info = "下载"; }
        MenuController.Instance.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Question, info + "成功",
         1,
         new Color[] {
                     Color.green
         },
         new string[] { "确定" },
         delegate (int button) {
             if (button == 0) {
                 MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
                 if (type == "Save") { Exit(); }
             }
         });
    }

    /// <summary>
    /// Same verb selection as the success popup, but closing it only dismisses the popup.
    /// </summary>
    IEnumerator PopLoadOrSaveFailured(string type) {
        yield return new WaitForSeconds(1);
        string info = string.Empty;
        if (type == "Save") { info = "上传"; }
        if (type == "Load") { info = "下载"; }
        MenuController.Instance.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Question, info + "失败",
         1,
         new Color[] {
                     Color.green
         },
         new string[] { "确定" },
         delegate (int button) {
             if (button == 0) {
                 MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
            }

         });
    }
    #endregion

    /// <summary>
    /// Switching accounts takes over the new UID and reruns the cloud-login callback, so the same
    /// automatic-load checks run for the new account.
    /// </summary>
    public void ExchangeLoginAccount(string UID) {
        this.UID = UID;
        CloudLoginUnityCallBack(string.Empty);
    }

    #endregion

    /// <summary>
    /// 获取渠道ID
    /// </summary>
    /// <returns></returns>
    public string GetChannelID() {
        // Synchronous call that returns the Java method's string result directly.
        return _plugin.Call<string>("getChannelID");
    }
}
