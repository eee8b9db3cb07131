using UnityEngine;

/// <summary>The platform the game runs on: Android on a device, else the editor.</summary>
public static class PlatformChecker
{
	public static PlatformTypes? PlatformType
	{
		get { return Application.platform == RuntimePlatform.Android ? PlatformTypes.Android : Application.isEditor ? PlatformTypes.Editor : PlatformTypes.Unknown; }
	}

	public static bool ValidPlatform(PlatformTypes platformType)
	{
		return PlatformType == platformType;
	}
}
