using UnityEngine;

/// <summary>The device's back key: it returns the menu to the previous screen.</summary>
public class BackButtonController : MonoBehaviour, IInputListener
{
	public void InputOccured(InputEventType inputType)
	{
		if (inputType == InputEventType.Back && MenuController.Instance != null)
		{
			MenuController.Instance.MenuSystem.guiLayer.CloseCurrent();
		}
	}
}
