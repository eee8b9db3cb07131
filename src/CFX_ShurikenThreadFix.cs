/*
 * On each enable, turns off emission on every ParticleSystem in this object and its children. One
 * frame later it turns emission back on and replays each system with its children.
 */
using System.Collections;
using UnityEngine;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    ParticleSystem[] systems;

    void OnEnable()
    {
        systems = this.GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem ps in systems)
        {
            ParticleSystem.EmissionModule emission = ps.emission;
            emission.enabled = false;
        }

        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        // The one-frame wait keeps every system silent for the enable frame.
        yield return null;

        foreach (ParticleSystem ps in systems)
        {
            ParticleSystem.EmissionModule emission = ps.emission;
            emission.enabled = true;
            ps.Play(true);
        }
    }
}
