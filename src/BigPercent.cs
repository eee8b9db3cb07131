using UnityEngine;

/// <summary>The big percent drawn behind the stage while it is played.</summary>
[RequireComponent(typeof(UnityEngine.UI.Text))]
public class BigPercent : MonoBehaviour
{
	public void ScaleDown()
	{
		transform.localScale = Vector3.zero;
	}
}
