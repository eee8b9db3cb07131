/// <summary>Which lane a row of a level belongs to: every rowsPerLane rows go up one lane, bonus above hard.</summary>
public static class LaneCalculator
{
	public static LaneType GetDifficultyForHeight(int height, ConfigDatabase.LevelConfig levelConfig)
	{
		int lane = height < 0 ? 0 : height / levelConfig.rowsPerLane;
		return lane > (int)LaneType.Bonus ? LaneType.Bonus : (LaneType)lane;
	}

	public static ColorType GetColorForLaneType(LaneType laneType)
	{
		switch (laneType)
		{
			case LaneType.Easy:
				return ColorType.TileEasy;
			case LaneType.Medium:
				return ColorType.TileMedium;
			default:
				return ColorType.TileHard;
		}
	}

	public static ColorType GetColorForHeight(int height, ConfigDatabase.LevelConfig levelConfig)
	{
		return GetColorForLaneType(GetDifficultyForHeight(height, levelConfig));
	}
}
