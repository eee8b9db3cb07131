using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene and hands it data (read by the scene through Data). A load made to wait for
/// activation is held until ActivateLevel.
/// </summary>
public static class SceneLoader
{
	private static AsyncOperation waiting;

	/// <summary>What the scene being loaded is handed: "stageData", "tutorialData" or "dailyChallenge".</summary>
	public static Hashtable Data { get; private set; }

	public static void LoadLevel(int sceneIndex)
	{
		LoadLevel(sceneIndex, null);
	}

	public static void LoadLevel(int sceneIndex, Hashtable data)
	{
		LoadLevel(sceneIndex, false, data, false);
	}

	public static void LoadLevel(int sceneIndex, bool async, Hashtable data, bool waitForActivation)
	{
		Data = data;
		AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);
		operation.allowSceneActivation = !waitForActivation;
		waiting = waitForActivation ? operation : null;
	}

	/// <summary>Lets the waiting load finish; false when no load is waiting.</summary>
	public static bool ActivateLevel()
	{
		if (waiting == null)
		{
			return false;
		}
		waiting.allowSceneActivation = true;
		waiting = null;
		return true;
	}
}
