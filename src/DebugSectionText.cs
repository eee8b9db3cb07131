/*
 * In a daily challenge, outside the menu state, shows the index and name of the generated section
 * that holds the ball's position.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugSectionText : MonoBehaviour
{
    public Text text;

    // Update is called once per frame
    void Update()
    {
        if (GameController.Instance != null && GameController.Instance.state != GameState.MENU && GameController.Instance.IsDailyChallenge)
        {
            var index = GameController.Instance.ballController.ball.GetPosition().index;
            for (var i = 0; i < DailyChallengeBuilder.Instance.generatedSections.Count; i++)
            {
                var section = DailyChallengeBuilder.Instance.generatedSections[i];
                // Example: ball index 12 and section 2 spanning 10 to 20 show "2: " followed by
                // the section name.
                if (section.fromIndex <= index && index < section.toIndex)
                {
                    text.text = i + ": " + section.name;
                    // Stops at the first match, so the earliest section containing the index wins.
                    break;
                }
            }
        }
    }
}
