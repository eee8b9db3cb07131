/*
 * Turns on the snow particle object when ShowSnowEffect is called.
 */
using UnityEngine;

/// <summary>
/// 下雪
/// </summary>
public class CameraExpand : MonoBehaviour
{
    public ParticleSystem snowEffect;

    public void ShowSnowEffect()
    {
        snowEffect.gameObject.SetActive(true);
    }
}
