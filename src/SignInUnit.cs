/*
 * One day on the sign-in panel. A got tag marks it as signed, either at once or with a scale-down
 * animation whose end runs the bound award action and the panel's sound callback.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SignInUnit : MonoBehaviour
{
    public int sequenceId;
    public Transform gotTag;
    /// <summary>
    /// Derived from the tag's visibility, not from saved data.
    /// </summary>
    public bool isGot
    {
        get
        {
            return gotTag.gameObject.activeSelf;
        }
    }
    private Action getAwardAction;

    public void getAwardHandler(Action _action)
    {
        getAwardAction = _action;
    }

    public void ShowGotTagAnim()
    {
        Debug.Log("ShowGotAnim");
        gotTag.localScale = Vector3.one * 3f;
        gotTag.gameObject.SetActive(true);
        // Scales from 3 to 1 over 0.5 s. The coins are paid only when the tween completes.
        gotTag.DOScale(Vector3.one, 0.5f).OnComplete(() => 
        {
            if(getAwardAction != null)
            {
                getAwardAction();
            }
            SignInGui.soundAction();
        });
    }
    public void ShowGotTag()
    {
        gotTag.gameObject.SetActive(true);
    }
}
