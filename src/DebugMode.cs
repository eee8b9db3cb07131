using System;

/// <summary>Whether the debug screens are on: the setting GAME_DEBUG=1.</summary>
public static class DebugMode
{
	public static bool IsDebug
	{
		get { return Environment.GetEnvironmentVariable("GAME_DEBUG") == "1"; }
	}
}
