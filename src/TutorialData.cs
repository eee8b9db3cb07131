/// <summary>The tutorial section handed to the game scene, and its level resource.</summary>
public class TutorialData
{
	public int sectionNumber;

	public string levelResource;
}
