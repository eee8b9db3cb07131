/// <summary>The last checkpoint the ball passed: its value (the first is 1) and where it is.</summary>
public class Checkpoint
{
	public int lastCheckpointValue;

	public Position position;

	public Checkpoint(int lastCheckpointValue, Position position)
	{
		this.lastCheckpointValue = lastCheckpointValue;
		this.position = position;
	}
}
