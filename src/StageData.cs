/// <summary>The stage handed to the game scene: its pack, its number and its level resource.</summary>
public class StageData
{
	public int levelPackNumber;

	public int levelNumber;

	public string levelResource;
}
