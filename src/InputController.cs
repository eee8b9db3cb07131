/*
 * Polls the mouse, touch and Escape key each frame and passes them on as InputDown or Back to
 * every registered listener. The last instance to wake becomes Instance. Each listener is kept
 * once, and clearing inputEnaled stops all passing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Passes each frame's taps (InputDown) and the back key (Back) to its listeners while input is enabled.</summary>
public class InputController : MonoBehaviour
{
	public static InputController Instance { get; private set; }

	public bool inputEnaled = true;

	private readonly List<IInputListener> listeners = new List<IInputListener>();

	void Awake()
	{
		Instance = this;
	}

	public void AddInputListener(IInputListener listener)
	{
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}

	public void RemoveInputListener(IInputListener listener)
	{
		listeners.Remove(listener);
	}

	void Update()
	{
		if (!inputEnaled)
		{
			return;
		}
		// A mouse press and a new first touch in one frame give one InputDown, not two.
		if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
		{
			Send(InputEventType.InputDown);
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Send(InputEventType.Back);
		}
	}

	private void Send(InputEventType inputType)
	{
		// Loops over a copy so that a listener can add or remove listeners while it handles the
		// event.
		foreach (IInputListener listener in listeners.ToArray())
		{
			listener.InputOccured(inputType);
		}
	}
}
