using System.Collections.Generic;
using UnityEngine;

/// <summary>An object shown only on its platforms (on every platform when none are listed).</summary>
public class ConditionalObject : MonoBehaviour
{
	public List<PlatformTypes> platforms;

	public void Check()
	{
		gameObject.SetActive(platforms.Count == 0 || platforms.Exists(p => PlatformChecker.ValidPlatform(p)));
	}
}
