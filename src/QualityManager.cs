/// <summary>The graphics quality level in use (the highest, 2, unless changed).</summary>
public class QualityManager
{
	private static QualityManager instance;

	public static QualityManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new QualityManager();
			}
			return instance;
		}
	}

	private int quality = 2;

	public int GetQuality()
	{
		return quality;
	}
}
