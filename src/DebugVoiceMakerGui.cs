/*
 * Hides its GameObject at Start unless DebugMode.IsDebug is true.
 */
using UMU;
using UnityEngine;

public class DebugVoiceMakerGui : MonoBehaviour
{
	void Start () {
		gameObject.SetActive (DebugMode.IsDebug);
	}
}
