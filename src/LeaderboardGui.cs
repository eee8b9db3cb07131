/*
 * Runs a menu panel that logs a store analytics event when opened and clears the not-enough-coins
 * popup flag. On close it stops its coroutines and slides up the RiseUp element if one exists. The
 * offer-wall button checks connectivity behind a waiting blocker, then launches the offer wall or
 * shows a no-connection dialog.
 */
using Assets.SimpleAndroidNotifications;
using PaperPlaneTools;
using SmartLocalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardGui : MenuPanel
{
    public Animator offerWallButtonAnimator;

    private Dictionary<string, string> productPrices = new Dictionary<string, string>();
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened panel.
    /// </summary>
    public static LeaderboardGui instance;

    void Awake()
    {
        instance = this;
    }

    bool PricesDownloaded
    {
        get
        {
            // True as soon as productPrices holds at least one entry.
            return productPrices.Count > 0;
        }
    }

    public override void OnOpened(Hashtable data)
    {
        Debug.Log("ShowLeaderboard");
        base.OnOpened(data);

        AnalyticsManager.LogEvent("StorePressed", "totalCoins", string.Empty + AnalyticsManager.RoundDown(SaveManager.Instance.GetTotalCollectedCoins(), 10));

        NotEnoughCoinsPopup.isNotEnoughOpen = false;
    }

    public override void OnWillClose()
    {
        Debug.Log("OnWillClose");
        base.OnWillClose();

        // Stops coroutines started on this panel so none keep running after it closes.
        StopAllCoroutines();

        RiseUp riseup = RiseUp.instance;

        if (riseup != null)
        {
            riseup.SlideUp();
        }
    }

    public void ButtonOfferWall()
    {
        WaitingBlocker.Instance.ShowWaitingBlocker();
        
        InternetChecker.Instance.IsConnected(connected =>
        {
            // Hidden before branching so the blocker clears on both outcomes.
            WaitingBlocker.Instance.HideWaitingBlocker();

            if (connected)
            {
                AdvertManager.Instance.LaunchOfferWall("coin");
                AnalyticsManager.LogEvent("OfferWallButtonPressed", null);
            }
            else
            {
                MenuSystem.ShowNoConnectionDialog();
                AnalyticsManager.LogEvent("NoInternetConnection", null);
            }
        });
    }

    public void AnimatinOfferWallOpen()
    {
        // With no animator assigned, these toggle methods do nothing.
        if (offerWallButtonAnimator != null)
        {
            offerWallButtonAnimator.SetBool("Appear", true);
        }
    }

    public void AnimatinOfferWallHide()
    {
        if (offerWallButtonAnimator != null)
        {
            offerWallButtonAnimator.SetBool("Appear", false);
        }
    }
}
