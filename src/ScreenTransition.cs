using UnityEngine;

/// <summary>The cover drawn over the screen while a scene changes: it fades in over transitionTime.</summary>
public class ScreenTransition : MonoBehaviour
{
	public static ScreenTransition Instance { get; private set; }

	public float transitionTime = 0.5f;

	public CanvasGroup cover;

	private float target;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>Fades the cover in, starting at the given opacity.</summary>
	public void Cover(float value)
	{
		cover.alpha = value;
		target = 1f;
	}

	/// <summary>Removes the cover at once, leaving it at the given opacity.</summary>
	public void HideImmediate(float value)
	{
		cover.alpha = value;
		target = value;
	}

	void Update()
	{
		if (cover.alpha < target)
		{
			cover.alpha = Mathf.Min(target, cover.alpha + Time.deltaTime / transitionTime);
		}
	}
}
