using UnityEngine;
using UnityEngine.UI;

/// <summary>The terrain editor's panel: its status bar and the block that input under it ignores.</summary>
public class TerrainEditorPanelController : MonoBehaviour
{
	public static TerrainEditorPanelController Instance { get; private set; }

	public GameObject block;

	public Text statusBar;

	void Awake()
	{
		Instance = this;
	}

	public void WarningToStatusBar(string message)
	{
		statusBar.text = message;
	}
}
