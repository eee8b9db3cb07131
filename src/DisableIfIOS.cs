/*
 * Active on every platform but iOS; there it hides when disableEitherIfChinaOrNot is set,
 * otherwise it shows only if AdvertManager.isChinaAd returns true.
 */
using UnityEngine;

public class DisableIfIOS : MonoBehaviour
{
	public bool disableEitherIfChinaOrNot = false;

	void Awake()
	{
		var platform = PlatformChecker.PlatformType;
		if (platform != null && (PlatformTypes) platform == PlatformTypes.IOS)
		{
			if (disableEitherIfChinaOrNot)
			{	
				gameObject.SetActive(false);
			}
			else
			{
				gameObject.SetActive(AdvertManager.Instance.isChinaAd());
			}
		}
		else
		{
			gameObject.SetActive(true);
		}
	}
}
