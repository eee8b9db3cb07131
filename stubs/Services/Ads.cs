// Stand-in for the ad SDKs (AdvertManager's video, interstitial and offer-wall networks, and the
// Chinese ad network check of ChanceAdManager). No network is reachable: nothing is ever loaded,
// shown or rewarded, and the offer wall pays no coins; the requests are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdvertManager : MonoBehaviour
{
    public enum VideoFinishedResult { Completed, Skipped, Failed }

    public static string FyberAppId, FyberSecurityToken, adMobIntersitialAdUnit, rewardVideoPlace, supersonicAppKey, supersonicUserId;

    private static AdvertManager instance;

    /// <summary>What was asked of the networks, in order.</summary>
    public readonly List<string> requests = new List<string>();

    public static AdvertManager Instance => KeptObject.Get(ref instance, "AdvertManager");

    public bool isChinaAd() => false;
    public bool IsRewardVideoLoaded() => false;
    public void LoadRewardVideo(Action onLoaded = null) => requests.Add("LoadRewardVideo");
    public void LoadInterstitial() => requests.Add("LoadInterstitial");
    public void LoadOfferWall(Action onLoaded = null) => requests.Add("LoadOfferWall");
    public void LaunchOfferWall(string placement) => requests.Add("LaunchOfferWall " + placement);

    /// <summary>Asks the offer wall for coins earned there; none ever are.</summary>
    public void RefreshCoinRewards(Action<int> onCoins) => requests.Add("RefreshCoinRewards");

    public void ShowRewardVideo(Action<VideoFinishedResult, int> onFinished) => requests.Add("ShowRewardVideo");
}

public class ChanceAdManager
{
    public static ChanceAdManager Instance { get; } = new ChanceAdManager();
    public bool IsChina() => false;
}
