using UnityEngine;

/// <summary>The game scene's GUI: the dimmed background, and the results screen once a stage ends.</summary>
public class GameGuiController : MonoBehaviour
{
	public const float ResultsDelay = 1f;

	public static GameGuiController Instance { get; private set; }

	public CanvasGroup background;

	public MenuPanel resultsPanel;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		GameController.Instance.onGameEnded += success => MenuController.Instance.MenuSystem.guiLayer.OpenPanel(resultsPanel, null, ResultsDelay);
	}

	public void SetBackground(bool visible, float duration)
	{
		background.alpha = visible ? 1f : 0f;
	}
}
