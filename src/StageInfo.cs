/*
 * Fills three text fields with localized stage, daily-challenge or tutorial info, and hides them
 * with an animator trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class StageInfo : MonoBehaviour {

	public Text packNameText;
	public Text stageNumberText;
	public Text triesText;

	public Animator animator;

	public void Start(){
		// All three fields start empty until one of the Show methods fills them.
		packNameText.text = string.Empty;
		stageNumberText.text = string.Empty;
		triesText.text = string.Empty;
	}
		
	public void ShowForStage(int packNumber, int stageNumber, int triesNumber){
		string languageCode = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;

        // Pack keys are 1-based, so pack 0 reads "Stagepack.1"; the tries number goes through
        // NumberToOrdinal with the loaded language code before formatting.
        packNameText.text = LanguageManager.Instance.GetTextValue("Stagepack." + (packNumber + 1));
		stageNumberText.text = string.Format(LanguageManager.Instance.GetTextValue("StageInfo.Stage"), stageNumber);
		triesText.text = string.Format(LanguageManager.Instance.GetTextValue ("StageInfo.Tries"), NumberToOrdinal.ToOrdinal(triesNumber, languageCode));
	}

	public void ShowForDaily(int triesNumber){
        string languageCode = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;

		packNameText.text = string.Empty;
        stageNumberText.text = LanguageManager.Instance.GetTextValue("StageInfo.DailyChallenge");
        triesText.text = string.Format(LanguageManager.Instance.GetTextValue ("StageInfo.Tries"), NumberToOrdinal.ToOrdinal(triesNumber, languageCode));
	}

	public void Hide(){
		// If setting the trigger throws, the animator's object is deactivated instead, so the
		// panel still disappears.
		try {
			animator.SetTrigger ("hide");
		} catch (System.Exception) {
			animator.gameObject.SetActive (false);
		}
	}

    public void ShowForTutorial(string message)
    {
        packNameText.text = string.Empty;
        stageNumberText.text = message;
        triesText.text = string.Empty;
    }

    internal void ShowEmpty()
    {
        packNameText.text = string.Empty;
        stageNumberText.text = string.Empty;
        triesText.text = string.Empty;
    }
}
