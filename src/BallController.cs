using System;
using UnityEngine;

/// <summary>
/// Moves the ball through the level while the game is played: one column a beat, at the height of
/// the tile there (it keeps its height over a gap), collecting what it passes; it finishes the stage
/// past the last column. The time of the last tap against the beat tells whether the tap was on time.
/// </summary>
public class BallController : MonoBehaviour, IInputListener
{
	public const float Beat = 0.5f;

	public Ball ball;

	public bool DebugInvincible;

	public Action<LaneType> onLaneChange = delegate { };

	private float nextBeat;

	private LaneType lane;

	public float BeatTime { get; private set; }

	public float JumpTime { get; private set; }

	/// <summary>How far from the beat a tap still counts as on time.</summary>
	public float Epsilon
	{
		get { return 0.1f; }
	}

	public bool Rolling { get; private set; }

	public void Place(Position position)
	{
		ball.position = position;
		lane = LaneCalculator.GetDifficultyForHeight(position.height, ConfigDatabase.Instance.levelConfig);
	}

	public void StartRolling()
	{
		Rolling = true;
		nextBeat = Time.time + Beat;
		BeatTime = nextBeat;
	}

	public void StopRolling()
	{
		Rolling = false;
	}

	public void InputOccured(InputEventType inputType)
	{
		if (inputType == InputEventType.InputDown)
		{
			JumpTime = Time.time;
		}
	}

	void Update()
	{
		if (!Rolling || Time.time + 1e-4f < nextBeat)
		{
			return;
		}
		nextBeat += Beat;
		BeatTime = nextBeat;
		LevelData data = GameController.Instance.levelController.level.data;
		Position next = new Position(ball.position.index + 1, ball.position.height);
		if (next.index >= data.tiles.GetLength(1))
		{
			GameController.Instance.FinishGame();
			return;
		}
		for (int height = data.tiles.GetLength(0) - 1; height >= 0; height--)
		{
			if (data.tiles[height, next.index] != null)
			{
				next.height = height;
				break;
			}
		}
		ball.position = next;
		LaneType newLane = LaneCalculator.GetDifficultyForHeight(next.height, ConfigDatabase.Instance.levelConfig);
		if (newLane != lane)
		{
			lane = newLane;
			onLaneChange(lane);
		}
		GameController.Instance.playStatsController.BallMoved(next);
	}
}
