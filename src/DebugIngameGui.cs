/*
 * Debug overlay that stays active only when DebugMode.IsDebug is set. Each frame it labels the
 * current stage: the daily challenge section containing the ball, or the pack and level numbers
 * for a normal stage. Its buttons toggle the ball's invincibility, finish the game, finish with
 * extra collected points, or grant coins through SaveManager.
 */
using UMU;
using UnityEngine;
using UnityEngine.UI;

public class DebugIngameGui : MonoBehaviour
{

    public Text invincibleButtonText;
    public Text stageInfoText;

    private NativeSourceManager player;
    private int oldBeat;

    // Use this for initialization
    void Start ()
    {
        // Deactivating here also stops Update from running outside debug mode.
        gameObject.SetActive (DebugMode.IsDebug);
		invincibleButtonText.text = "Invincible off";
    }
    void Update()
    {
        if (GameController.Instance != null &&
            GameController.Instance.IsDailyChallenge &&
            GameController.Instance.ballController != null &&
            GameController.Instance.ballController.ball != null)
        {
            var ballIndex = GameController.Instance.ballController.ball.GetPosition().index;
            // No break, so if sections overlap the last matching one wins; ranges are half-open,
            // from fromIndex up to but not including toIndex.
            foreach (var section in DailyChallengeBuilder.Instance.generatedSections)
            {
                if (section.fromIndex <= ballIndex && ballIndex < section.toIndex)
                {
                    stageInfoText.text = section.name;
                }
            }
        }

        if (GameController.Instance != null && GameController.Instance.IsNormalStage && stageInfoText != null)
        {
            // Numbers are stored zero-based and shown one-based, e.g. pack 0 and level 4 show
            // "1-5".
            stageInfoText.text = (GameController.Instance.stageData.levelPackNumber + 1) + "-" + (GameController.Instance.stageData.levelNumber + 1);
        }
   
    }

	public void OnChacngeInputField()
	{
	}

    public void ButtonInvinciblePressed()
    {
        GameController.Instance.ballController.DebugInvincible = !GameController.Instance.ballController.DebugInvincible;
        // The label follows the flag's new value after the toggle.
        if (GameController.Instance.ballController.DebugInvincible)
        {
            invincibleButtonText.text = "Invincible on";
        }
        else
        {
            invincibleButtonText.text = "Invincible off";
        }
    }
    public void ButtonCompletePressed()
    {
        GameController.Instance.FinishGame();
    }

    public void ButtonCompleteWithPointsPressed(int points)
    {
        for (var i = 0; i < points; i++)
        {
            // Each placeholder position counts as one collected point, so FinishGame sees the
            // requested number of extra points.
            GameController.Instance.PlayStats.pointsCollected.AddLast(new Position(0,0));
        }
       
        GameController.Instance.FinishGame();
    }

    public void ButtonAddCoinsPressed()
    {
        SaveManager.Instance.AddCoinsOutsideOfStage(100);
    }
}
