using UnityEngine;

/// <summary>A firework effect of the results screen.</summary>
public class Firework : MonoBehaviour
{
	public ParticleSystem particles;

	public void Stop()
	{
		particles.Stop();
	}
}
