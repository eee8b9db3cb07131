using System;
using UnityEngine;

/// <summary>
/// Keeps the run's PlayStats as the ball moves: progress through the columns, the coins it picks up
/// (each once, kept in the save), a point for each column passed above the easy lane, and the
/// checkpoints passed.
/// </summary>
public class PlayStatsController : MonoBehaviour
{
	public Action onPlayStatsChanged = delegate { };

	public PlayStats PlayStats { get; private set; }

	public Checkpoint lastCheckpoint;

	void Awake()
	{
		PlayStats = new PlayStats();
	}

	public bool IsCheckpointAvaible()
	{
		return lastCheckpoint != null;
	}

	public void BallMoved(Position position)
	{
		GameController game = GameController.Instance;
		Level level = game.levelController.level;
		PlayStats.progress = Mathf.Clamp01((position.index + 1) / (float)level.data.tiles.GetLength(1));
		TileData tile = level.data.tiles[position.height, position.index];
		if (tile != null && tile.pickupData != null && tile.pickupData.pickupType == PickupType.Coin)
		{
			CollectCoin(game, position);
		}
		if (LaneCalculator.GetDifficultyForHeight(position.height, ConfigDatabase.Instance.levelConfig) != LaneType.Easy)
		{
			PlayStats.pointsCollected.AddLast(position);
		}
		int checkpoint;
		if (level.checkpoints.TryGetValue(position.index, out checkpoint))
		{
			lastCheckpoint = new Checkpoint(checkpoint, position);
		}
		onPlayStatsChanged();
	}

	private void CollectCoin(GameController game, Position position)
	{
		if (game.IsNormalStage)
		{
			if (SaveManager.Instance.IsCoinCollected(game.stageData.levelPackNumber, game.stageData.levelNumber, position))
			{
				return;
			}
			SaveManager.Instance.CoinCollected(game.stageData.levelPackNumber, game.stageData.levelNumber, position);
		}
		else if (game.IsDailyChallenge)
		{
			if (SaveManager.Instance.IsDailyCoinCollected(position))
			{
				return;
			}
			SaveManager.Instance.DailyCoinCollected(position);
		}
		else
		{
			return;
		}
		PlayStats.coinsCollected.AddLast(position);
		CheckGameStatus.Instance.CoinChanged();
	}
}
