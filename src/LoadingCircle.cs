/*
 * Turns the object clockwise by 360/steps degrees every delay seconds of unscaled time; with 12
 * steps each tick is -30°.
 */
using UnityEngine;

public class LoadingCircle : MonoBehaviour
{

	public int steps = 12;
	public float delay = 0.2f;

	private float startTime;

	private float angle;
	
	private void OnEnable()
	{
		startTime = Time.unscaledTime;
		angle = -360f/steps;
	}

	private void Update()
	{
		if (Time.unscaledTime > startTime + delay)
		{
			startTime = Time.unscaledTime;
			transform.Rotate(0,0,angle);
		}
	}
}
