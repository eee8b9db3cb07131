/*
 * A persistent holder of the daily discount and tutorial flags, plus a coin-change event. Each
 * property getter rereads SaveManager and each setter writes through, so the private fields only
 * cache the last value. Discounting maps true and false to a saved 1 and 0. CoinChanged lets other
 * code, such as the shield purchase, tell OnCoinCountChange subscribers that the coin total
 * changed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CheckGameStatus : MonoBehaviour
{
    public static CheckGameStatus Instance;
    const string TodayDiscount = "TodayDiscount";
    const string TodayDiscountRate = "TodayDiscountRate";
    const string TutorialPass = "TutorialPassed";
    public event Action OnCoinCountChange;

    /// <summary>
    /// Is the game takes in discounting
    /// </summary>
    bool discounting = false;
    int discountRate = 0;
    int tutorialPanelStatus = 0;
    public bool Discounting
    {
        get
        {
            // Any saved value other than 1 reads as false.
            discounting = false;
            if (SaveManager.Instance.DailyChallengeSave_Get_todayDiscount() == 1)
                discounting = true;
            return discounting;
        }
        set
        {
            discounting = value;
            int savedFlag = 0;
            if (discounting)
                savedFlag = 1;
            SaveManager.Instance.DailyChallengeSave_Set_todayDiscount(savedFlag);
        }
    }
    public int DiscountRate
    {
        get
        {
            discountRate = SaveManager.Instance.DailyChallengeSave_Get_todayDiscountRate();
            return discountRate;
        }
        set
        {
            discountRate = value;
            SaveManager.Instance.DailyChallengeSave_Set_todayDiscountRate(discountRate);
        }
    }

    /// <summary>
    /// GamePopupStatus treats a saved 0 as "panel not yet shown" and writes 1 after showing it.
    /// </summary>
    public int TutorialPanelStatus { get { 
            tutorialPanelStatus = SaveManager.Instance.ExpandSave_Get_tutorialPassed();
            return tutorialPanelStatus;
        } 
        set {
            tutorialPanelStatus = value;
            SaveManager.Instance.ExpandSave_Set_tutorialPassed(tutorialPanelStatus);
        } }

    /// <summary>
    /// Only the first instance is kept across scene loads; a duplicate goes with its scene.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }



    public void CoinChanged()
    {
        // The null check avoids an exception when nobody has subscribed.
        if (OnCoinCountChange != null)
            OnCoinCountChange();
    }
}
