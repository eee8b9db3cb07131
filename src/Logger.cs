using System;
using UnityEngine;

/// <summary>The game's log, written to the engine's log; the colour tags the line.</summary>
public static class Logger
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void Log(string message, string color)
	{
		Debug.Log("<color=#" + color + ">" + message + "</color>");
	}

	public static void LogException(Exception exception)
	{
		Debug.LogException(exception);
	}
}
