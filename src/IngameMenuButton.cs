/*
 * Plays the Show or Hide animator state of an in-game button with a 0.1 second cross-fade, and on
 * hide also stops its particles when any are assigned.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;


public class IngameMenuButton : MonoBehaviour
{
    public Animator animator;
    public ParticleSystem particles;

    const string ShowState = "Show";
    const string HideState = "Hide";

    public void Show()
    {
        animator.CrossFade(ShowState, 0.1f);
    }
    
    public void Hide()
    {
        animator.CrossFade(HideState, 0.1f);

        if (particles != null)
        {
            particles.Stop();
        }
    }
}
