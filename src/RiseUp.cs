using UnityEngine;

/// <summary>The panel that slides up over the stage and down out of the way; sliding takes SlideTime.</summary>
[RequireComponent(typeof(Animator))]
public class RiseUp : MonoBehaviour
{
	public const float SlideTime = 0.5f;

	public static RiseUp instance;

	private float slideEnds = float.NegativeInfinity;

	public bool IsSliding
	{
		get { return Time.time < slideEnds; }
	}

	void Awake()
	{
		instance = this;
	}

	public void SlideUp()
	{
		Slide(true);
	}

	public void SlideDown()
	{
		Slide(false);
	}

	private void Slide(bool up)
	{
		slideEnds = Time.time + SlideTime;
		GetComponent<Animator>().SetBool("Up", up);
	}
}
