using UnityEngine;
using UnityEngine.UI;

/// <summary>A shield pack to buy before a stage: its shields and its price; turning it on or off tells GameController.</summary>
public class ShieldToggleGraphics : MonoBehaviour
{
	public int shieldValue;

	public int coinValue;

	public Toggle toggle;

	void Start()
	{
		toggle.onValueChanged.AddListener(isOn => GameController.Instance.onShieldPackSelection(this));
	}
}
