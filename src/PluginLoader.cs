using UnityEngine;
using System.Collections;

public class PluginLoader :MonoBehaviour
{
	public const string FlurryApiKey = "FLURRY_API_KEY";

	public static string rewardVideoPlace = "rewardedVideoZone";
	public static string supersonicAppKey = "SUPERSONIC_APP_KEY";
	public static string FyberAppId = string.Empty;
	public static string FyberSecurityToken = string.Empty;
	public static string adMobIntersitialAdUnit = "ADMOB_INTERSTITIAL_AD_UNIT_ID";

	private void Awake ()
	{
		StartCoroutine (SetupPlugins ());
	}

	private IEnumerator SetupPlugins ()
	{
		yield return null;

		bool autoLogin = true;
		#if UNITY_ANDROID && !UNITY_EDITOR
		autoLogin = !((GooglePlayPlatform)PluginManager.Instance.GamePlatform).IsAutoSignInSupressed ();
		#endif
		if (autoLogin) {
			PluginManager.Instance.GamePlatform.Login (result => {});
		}
		AnalyticsManager.Initialize (FlurryApiKey);

		if (PlatformChecker.PlatformType != PlatformTypes.Unknown) {
			AdvertManager.adMobIntersitialAdUnit = adMobIntersitialAdUnit;
			AdvertManager.FyberAppId = FyberAppId;
			AdvertManager.FyberSecurityToken = FyberSecurityToken;
			AdvertManager.supersonicAppKey = supersonicAppKey;
			AdvertManager.supersonicUserId = SystemInfo.deviceUniqueIdentifier;
			AdvertManager.rewardVideoPlace = rewardVideoPlace;
			StartCoroutine (LoadRewardVideoAfter (5));
		}
	}

	IEnumerator LoadRewardVideoAfter (float seconds)
	{
		yield return new WaitForSeconds (seconds);
		AdvertManager.Instance.LoadRewardVideo (null);
		Logger.Log ("AdvertManager.LoadRewardVideo");
	}
}
