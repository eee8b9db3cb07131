/*
 * Reacts to GameController's start and end events. On start it moves any saved next-level shield
 * count into the current run's stats. On a win it opens either a tutorial-complete panel or a
 * reward panel. After every ended game it may raise OnDiscount one second later with a randomly
 * chosen rate. Panels come from gamePopmgr.screenPrefabs at the fixed indexes declared here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class GamePopupStatus : MonoBehaviour
{

    static GamePopupStatus instance;
    /// <summary>
    /// These indexes into gamePopmgr.screenPrefabs must match the order of that list.
    /// </summary>
    public const int freeRewardIndex = 8;
    public const int paymentRewardIndex = 9;
    public const int passTutorialIndex = 10;
    public static GamePopupStatus Instance
    {
        get
        {
            if (instance == null)
            {
                // Found in the scene on first access and cached afterwards.
                instance = FindObjectOfType<GamePopupStatus>();
            }
            return instance;
        }
    }
    public event EventHandler OnDiscount;
    /// <summary>
    /// The percent chance, per ended game, of rolling a discount.
    /// </summary>
    public int discountRate = 25;
    public PanelManager gamePopmgr;


    void Start()
    {
        // Subscribing here and unsubscribing in OnDestroy keeps GameController from calling a
        // destroyed component.
        GameController.Instance.onGameStarted += OnGameStarted;
        GameController.Instance.onGameEnded += OnGameEnded;
    }

    private void OnDestroy()
    {
        GameController.Instance.onGameStarted -= OnGameStarted;
        GameController.Instance.onGameEnded -= OnGameEnded;
    }

    IEnumerator Discount(DiscountEventArgs args)
    {
        yield return new WaitForSeconds(1);
        // Listeners are checked after the one-second wait, so a listener added during the wait
        // still receives the event.
        if (OnDiscount != null)
        {
            OnDiscount(this, args);
        }
    }



    public void OnGameEnded(bool success)
    {
        // Integer Random.Range excludes its max, so rand is 1 to 99; with discountRate 25, the
        // values 1 to 25 trigger a discount, 25 of 99 cases.
        var rand = UnityEngine.Random.Range(1, 100);
        Debug.Log("本关游戏结束： 赢了对吗： " + success);
        if (success)
        {
            if (GameController.Instance.IsTutorial) {
                //判定为在最后一关
                if (GameController.Instance.tutorialData.sectionNumber == 4  &&   CheckGameStatus.Instance.TutorialPanelStatus == 0)
                {
                    PopPassTutorialPanel();
                    CheckGameStatus.Instance.TutorialPanelStatus = 1;
                }
               
            }

            else {
                PopupRewardWindow();
            }
        }


        // This runs for losses too. CheckIsNewDay saves today's date when it returns true, so the
        // first ended game of a day never discounts; later games that day may.
        if (!GameTimeMgr.Instance.CheckIsNewDay() && rand <= discountRate)
        {
            Debug.Log("触发打折事件");
            int rateRoll = UnityEngine.Random.Range(1, 100);
            ProductRate rate;
            // rateRoll is 1 to 99: 1 to 49 gives per90 (49 values), 50 to 94 gives per80 (45), and 95
            // to 99 gives per70 (5).
            if (rateRoll < 50)
            {
                rate = ProductRate.per90;
            }
            else if (rateRoll < 95)
            {
                rate = ProductRate.per80;
            }
            else
            {
                rate = ProductRate.per70;
            }
            // discount!
            StartCoroutine(Discount(new DiscountEventArgs(rate)));
        }
        else
        {
            Debug.Log("未能触发打折事件");
        }
    }

    public void OnGameStarted()
    {
        // Use the next level shived buff
        int NextLevelCount = 0;
        // A nonzero saved count replaces the run's shield count rather than adding to it, and the
        // saved count is cleared so it applies to one game only.
        if (SaveManager.Instance.GetPlayerNextLevelShieldCount() != 0)
        {
            NextLevelCount = SaveManager.Instance.GetPlayerNextLevelShieldCount();
            SaveManager.Instance.ClearPlayerNextLevelShieldCount();
            GameController.Instance.PlayStats.shields = NextLevelCount;
        }
    }



    //成功通关可获得以下奖励的类型
    //判断是不是 免费的 或 付费的 
    void PopupRewardWindow()
    {
        //获取当前关卡
        StageData currentData = GameController.Instance.stageData;
        if (currentData == null)
        {
            return;
        }
        int currentLevel = currentData.levelNumber;
        // Levels below 3 always offer the free gift. From level 3 on, Random.Range(1, 100) < 15
        // picks the free panel in 14 of 99 rolls and the paid panel otherwise.
        if (currentLevel < 3)
        {
            if (SaveManager.Instance.CanGetWinLevelGift(currentLevel))
            {
                PopFreeRewardPanel();
                SaveManager.Instance.SetTheLevelGift(currentLevel);
            }
        }
        else
        {
            if (UnityEngine.Random.Range(1, 100) < 15)
            {
                if (SaveManager.Instance.CanGetWinLevelGift(currentLevel))
                {
                    PopFreeRewardPanel();
                    SaveManager.Instance.SetTheLevelGift(currentLevel);
                }
            }
            else
            {
                if (SaveManager.Instance.CanGetWinLevelGift(currentLevel))
                {
                    PopPayementRewardPanel();
                    SaveManager.Instance.SetTheLevelGift(currentLevel);
                }
            }
        }
    }


    public void PopFreeRewardPanel()
    {
        gamePopmgr.OpenPanel(gamePopmgr.screenPrefabs[freeRewardIndex], null, 0f);
    }
    public void PopPayementRewardPanel()
    {
        gamePopmgr.OpenPanel(gamePopmgr.screenPrefabs[paymentRewardIndex], null, 0f);
    }

    public void PopPassTutorialPanel()
    {
        gamePopmgr.OpenPanel(gamePopmgr.screenPrefabs[passTutorialIndex], null, 0f);
    }
}
/// <summary>
/// Carries the rolled ProductRate to OnDiscount listeners.
/// </summary>
public class DiscountEventArgs : EventArgs
{
    public DiscountEventArgs(ProductRate discountRate)
    {
        DiscountRate = discountRate;
    }
    public ProductRate DiscountRate { get; set; }
}
