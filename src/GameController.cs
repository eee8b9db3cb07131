using UnityEngine;

/// <summary>Runs a stage of the game scene.</summary>
public class GameController : MonoBehaviour
{
	public static GameController Instance { get; private set; }

	public LevelController levelController;

	public DailyChallengeData dailyChallengeData;

	public bool IsDailyChallenge
	{
		get { return dailyChallengeData != null; }
	}

	void Awake()
	{
		Instance = this;
	}
}
