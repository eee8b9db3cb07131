using UnityEngine;

/// <summary>The scene's menu system, and whether the menus have started.</summary>
public class MenuController : MonoBehaviour
{
	public static MenuController Instance { get; private set; }

	public MenuSystem MenuSystem;

	/// <summary>True once the menus have started; a cloud login that comes earlier is handled then.</summary>
	public bool engineStart;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		engineStart = true;
		if (Plugin_Miririo.Instance.hasDelayEvent)
		{
			Plugin_Miririo.Instance.PassiveLoad();
		}
	}

	public void UmengEvent(string eventName)
	{
		AnalyticsManager.LogEvent(eventName);
	}
}
