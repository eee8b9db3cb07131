// Stand-in for the ad SDKs (AdvertManager's video, interstitial and offer-wall networks, and the
// Chinese ad network check of ChanceAdManager). Nothing is ever loaded, shown or rewarded on its
// own: a video reward or offer-wall coins come only from a test's own call.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdvertManager : MonoBehaviour
{
    public enum VideoFinishedResult { Completed, Skipped, Failed }

    public static string FyberAppId, FyberSecurityToken, adMobIntersitialAdUnit, rewardVideoPlace, supersonicAppKey, supersonicUserId;

    private static AdvertManager instance;
    private Action<VideoFinishedResult, int> pendingVideo;
    private readonly List<Action<int>> offerWallListeners = new List<Action<int>>();
    private bool videoLoaded;

    /// <summary>What was asked of the networks, in order.</summary>
    public readonly List<string> requests = new List<string>();

    public static AdvertManager Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("AdvertManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AdvertManager>();
            }
            return instance;
        }
    }

    public bool isChinaAd() => false;
    public bool IsRewardVideoLoaded() => videoLoaded;
    public void LoadRewardVideo(Action onLoaded = null) => requests.Add("LoadRewardVideo");
    public void LoadInterstitial() => requests.Add("LoadInterstitial");
    public void LoadOfferWall(Action onLoaded = null) => requests.Add("LoadOfferWall");
    public void LaunchOfferWall(string placement) => requests.Add("LaunchOfferWall " + placement);

    /// <summary>Listens for coins earned on the offer wall.</summary>
    public void RefreshCoinRewards(Action<int> onCoins) => offerWallListeners.Add(onCoins);

    public void ShowRewardVideo(Action<VideoFinishedResult, int> onFinished)
    {
        requests.Add("ShowRewardVideo");
        if (videoLoaded) pendingVideo = onFinished;
    }

    /// <summary>For a test's own call only: the network loads a video.</summary>
    public void CompleteVideoLoad() => videoLoaded = true;

    /// <summary>For a test's own call only: the shown video is watched to the end.</summary>
    public void CompleteRewardVideo()
    {
        var onFinished = pendingVideo;
        pendingVideo = null;
        videoLoaded = false;
        onFinished?.Invoke(VideoFinishedResult.Completed, 0);
    }
}

public class ChanceAdManager
{
    public static ChanceAdManager Instance { get; } = new ChanceAdManager();
    public bool IsChina() => false;
}
