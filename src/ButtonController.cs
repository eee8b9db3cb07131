using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that onClickEvent switches: false makes it not interactable, true gives it back
/// originalInteractable.
/// </summary>
public class ButtonController : MonoBehaviour
{
	public static Action<bool> onClickEvent = delegate { };

	public bool originalInteractable = true;

	void OnEnable()
	{
		onClickEvent += Switch;
	}

	void OnDisable()
	{
		onClickEvent -= Switch;
	}

	private void Switch(bool interactable)
	{
		GetComponent<Button>().interactable = interactable && originalInteractable;
	}
}
