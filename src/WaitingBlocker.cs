/*
 * Keeps one full-screen blocker popup on canvas and shows or hides it on request. Awake registers
 * this object as the instance, instantiates the popup, stretches it over the canvas and hides it.
 * Show raises onWaitingBlockerShow and then puts the popup last among its siblings so it draws on
 * top. Hide deactivates the popup and then raises onWaitingBlockerHide.
 */
using System;
using UnityEngine;

public class WaitingBlocker : MonoBehaviour
{
    public Canvas canvas;
    public WaitingBlockerPopup waitingBlockerPopupPrefab;

    //event
    public Action onWaitingBlockerShow = () => { };
    public Action onWaitingBlockerHide = () => { };

    private WaitingBlockerPopup waitingBlockerPopup;
    private static WaitingBlocker instance;

    public bool IsWaiting
    {
        // This is valid only after Awake has created the popup.
        get { return waitingBlockerPopup.gameObject.activeInHierarchy; }
    }

    public static WaitingBlocker Instance
    {
        get
        {
            // FindObjectOfType runs only while no reference is cached; Awake also fills the cache.
            if (object.ReferenceEquals(instance, null))
            {
                instance = FindObjectOfType<WaitingBlocker>();
            }

            return instance;
        }
    }
    private void Awake()
    {
        instance = this;

        //creates waiting blocker popup
        waitingBlockerPopup = Instantiate(waitingBlockerPopupPrefab);
        waitingBlockerPopup.transform.SetParent(canvas.transform);
        waitingBlockerPopup.transform.localPosition = Vector3.zero;
        waitingBlockerPopup.transform.localScale = Vector3.one;

        RectTransform rect = waitingBlockerPopup.GetComponent<RectTransform>();
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        // Anchors from 0 to 1 with a zero sizeDelta make the popup fill its parent exactly.
        rect.sizeDelta = Vector2.zero;

        waitingBlockerPopup.gameObject.SetActive(false);
    }
    public void ShowWaitingBlocker()
    {
        onWaitingBlockerShow();

        waitingBlockerPopup.transform.SetAsLastSibling();
        waitingBlockerPopup.gameObject.SetActive(true);
    }

    public void HideWaitingBlocker()
    {
        waitingBlockerPopup.gameObject.SetActive(false);

        onWaitingBlockerHide();
    }
}
