/*
 * Visible only when DebugMode.IsDebug is set; its buttons reset all saved progress or mark the
 * tutorial as completed through SaveManager.
 */
using UMU;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class DebugOptionsGui : MonoBehaviour {

	void Start () {
		gameObject.SetActive (DebugMode.IsDebug);
	}

    public void ButtonResetProgress()
    {
        SaveManager.Instance.ResetAllProgress();
    }

    public void ButtonResetAchievements()
    {
          
    }

    public void ButtonSkipTutorial()
    {
        SaveManager.Instance.RegisterTutorialCompleted();
    }

    public void ButtonShowCloudSaveUi()
    {
    }
}
