using System;

/// <summary>Whether a store item's enabled platform is the one the game runs on.</summary>
public static class EnabledPlatformType
{
	public static bool ValidPlatform(EnabledPlatformTypes platformType)
	{
		return PlatformChecker.ValidPlatform((PlatformTypes)Enum.Parse(typeof(PlatformTypes), platformType.ToString()));
	}
}
