/*
 * Runs a seven-day sign-in activity panel that also sells a skin at a discount. On opening, it
 * first resets the stored sign-in count if the last sign-in came before the activity window. It
 * then refreshes the coins, the discounted price and each slot's state, and binds a reward to
 * every slot. The sign-in count and the last sign-in time live in the save system, so every read
 * and write goes through it. When a slot reports a sign-in, the count rises by one, the current
 * time is stamped and the skin is re-priced. The main sign-in view and the extra-reward view are
 * shown one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArtSignInGui : MenuPanel
{
    /// <summary>
    /// Set by the first instance to wake; a later instance leaves it pointing at the first one.
    /// </summary>
    public static ArtSignInGui Instance;

    [Header("外部引用")]
    public List<SignInSlot> slotList;
    public GameObject signPanel;
    public GameObject moreAwardPanel;
    public Text coinText;
    public Button backBtn;
    public Text signTimeSpanText;


    [Header("签到模块")]
    public Button moreAwardBtn;
    public Text discountText;

    [Header("财神皮肤模块")]
    public Button buyBtn;
    public Text discount2Text;
    public Text priceText;


    //记录折扣的List
    private List<int> discountRateList = new List<int>
    {
        100
        ,95
        ,90
        ,85
        ,80
        ,75
        ,70
        ,66
    };
    //根据签到次数，记录的折扣
    public int currentSignDays
    {
        // Also used as the index into the discount list, which has eight entries, so it must stay
        // within 0 to 7. A count of 0 gives rate 100 (no discount) and a count of 7 gives 66.
        get
        {
            return SaveManager.Instance.ExpandSave_Get_cnActivitySignInDay();
        }
        set
        {
            SaveManager.Instance.ExpandSave_Set_cnActivitySignInDay(value);
        }
    }
    //最近一次的签到日期
    public DateTime lastSignDate
    {
        // Compared by calendar date with the activity clock to tell whether today's sign-in is
        // already done. Also compared with the window start to decide whether the count is reset.
        get
        {
            return SaveManager.Instance.ExpandSave_Get_cnLastSignInDay();
        }
        set
        {
            SaveManager.Instance.ExpandSave_Set_cnLastSignInDay(value);
        }
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // Button listeners are added once here rather than in OnOpened, so opening the panel again
        // does not stack handlers.
        moreAwardBtn.onClick.AddListener(MoreAwardBtn_onClick);
        backBtn.onClick.AddListener(BackBtn_onClick);
        buyBtn.onClick.AddListener(BuyBtn_onClick);
    }
    private void Start()
    {
        //绑定事件至slot上
        foreach(var item in slotList)
        {
            // Each slot reports a finished sign-in through this event, and OnDestroy removes the
            // same handler from every slot.
            item.onSignSlotGet += OnSlotEventHappen;
        }
    }
    private void OnDestroy()
    {
        foreach (var item in slotList)
        {
            item.onSignSlotGet -= OnSlotEventHappen;
        }
    }

    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);

        signPanel.SetActive(true);
        moreAwardPanel.SetActive(false);

        // CheckSignWave must run first because it may reset the count to 0, and both the discount
        // text and the slot states below read that count.
        CheckSignWave();
        RefreshCoins();
        RefreshDiscountText();
        InitSlotsStatus();

        // Award actions are rebound at each opening, so the day-seven reward reflects whether the
        // character is owned at that moment, not when the slot is claimed.
        InitSlotsAction();
    }
    public override void OnWillClose()
    {
        base.OnWillClose();
    }
    public override void RefreshCoins()
    {
        base.RefreshCoins();
        coinText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
    }

    /// <summary>
    /// Shows a popup whose single button only closes it, then grants the skin character.
    /// </summary>
    public void BuyMoreRewads_Success_Callback()
    {
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info, "恭喜您获得财神皮肤", 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { "确定" }, delegate (int index)
        {
            MenuSystem.popupLayer.CloseCurrent();
        });
        //添加财神皮肤
        SaveManager.Instance.AddOwnedCharacter(CharacterId.GodOfWealth);
    }

    /// <summary>
    /// Switches to the extra-reward view; BackBtn_onClick is the way back.
    /// </summary>
    private void MoreAwardBtn_onClick()
    {
        signPanel.SetActive(false);
        moreAwardPanel.SetActive(true);
    }
    private void BackBtn_onClick()
    {
        Debug.Log("BackBtn_onClick");
        // From the main view this leaves the screen; from the extra-reward view it returns to the
        // main view.
        if (signPanel.activeSelf)
        {
            ButtonBackToPreviousScreen();
        }
        if (moreAwardPanel.activeSelf)
        {
            moreAwardPanel.SetActive(false);
            signPanel.SetActive(true);
        }
    }
    private void BuyBtn_onClick()
    {
        // If the skin is already owned, a notice is shown instead of starting a payment.
        if (!SaveManager.Instance.HasOwnedCharacter(CharacterId.GodOfWealth))
        {
            //调支付接口
            int discountRate = discountRateList[currentSignDays];
            // Same price rule as RefreshDiscountText: base price 9 times rate/100. For example, 3
            // sign-ins give rate 85, so 7.65 is sent as the two-decimal string "7.65".
            float money = 9 * ((float)discountRate / 100);
            Plugin_Miririo.Instance.BuyFreedom(Products.TheGodOfWealthFree.ToString(), "财神皮肤", money.ToString("F2"), "sp1020201207", "59", string.Empty, "59");
        }
        else
        {
            MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info, "您已拥有财神皮肤，无需再次购买", 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { "确定" }, delegate (int index)
            {
                MenuSystem.popupLayer.CloseCurrent();
            });
        }
    }

    //某排签到后，刷新状态的回调
    void OnSlotEventHappen()
    {
        Debug.Log("OnSlotEventHappen");
        RefreshCoins();

        // The incremented count plus today's stamp is what makes InitSlotsStatus treat today as
        // already signed on the next opening.
        currentSignDays += 1;
        lastSignDate = ActivityDateCenter.Instance.GetCurrentTime();
        RefreshDiscountText();

        // Records a statistics event for each sign-in.
        Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_Activity61_signInCount.ToString(), "六一儿童节活动签到人数", "无");
    }

    private void InitSlotsStatus()
    {
        //如果没开启活动
        if (!(new DateTime(2021, 6, 11, 0, 0, 0) < ActivityDateCenter.Instance.GetCurrentTime() && ActivityDateCenter.Instance.GetCurrentTime() < new DateTime(2021, 6, 20, 23, 59, 59)))
        {
            // Outside the activity window, whose bounds are compared strictly at both ends, every
            // slot is locked whatever the saved count is.
            foreach (var item in slotList)
            {
                item.Init(SignInSlot.SignInSlotStatus.CanNot);
            }
        }
        else
        {
            foreach (var item in slotList)
            {
                //如果最近签到时间是今天
                if (isOneDay(ActivityDateCenter.Instance.GetCurrentTime(), lastSignDate))
                {
                    // Already signed today: slots up to the count show as signed and the rest are
                    // locked, so no slot waits and a second sign-in is not offered that day.
                    if (item.Id <= currentSignDays)
                    {
                        item.Init(SignInSlot.SignInSlotStatus.IsSigned);
                    }
                    else
                    {
                        item.Init(SignInSlot.SignInSlotStatus.CanNot);
                    }
                }
                else
                {
                    //设置小于或等于今日的slot的状态
                    if (item.Id < currentSignDays + 1)
                    {
                        // Not yet signed today: slots 1 to count are signed, the next one waits,
                        // and the rest are locked. For example, a count of 2 gives slots 1–2
                        // signed, slot 3 waiting and slots 4–7 locked.
                        item.Init(SignInSlot.SignInSlotStatus.IsSigned);
                    }
                    //刷新等待签到状态
                    else if (item.Id == currentSignDays + 1)
                    {
                        item.Init(SignInSlot.SignInSlotStatus.WaitSigned);
                    }
                    else
                    {
                        item.Init(SignInSlot.SignInSlotStatus.CanNot);
                    }
                }
            }
        }

    }
    private void InitSlotsAction()
    {
        //设置回调程序
        foreach (var item in slotList)
        {
            // Slots 1 to 6 pay 10 coins per day number; any Id outside 1 to 7 gets no action.
            switch (item.Id)
            {
                case 1:
                    item.SetAwardAction(delegate
                    {
                        SaveManager.Instance.AddCoinsOutsideOfStage(10);
                    });
                    break;
                case 2:
                    item.SetAwardAction(delegate
                    {
                        SaveManager.Instance.AddCoinsOutsideOfStage(20);
                    });
                    break;
                case 3:
                    item.SetAwardAction(delegate
                    {
                        SaveManager.Instance.AddCoinsOutsideOfStage(30);
                    });
                    break;
                case 4:
                    item.SetAwardAction(delegate
                    {
                        SaveManager.Instance.AddCoinsOutsideOfStage(40);
                    });
                    break;
                case 5:
                    item.SetAwardAction(delegate
                    {
                        SaveManager.Instance.AddCoinsOutsideOfStage(50);
                    });
                    break;
                case 6:
                    item.SetAwardAction(delegate
                    {
                        SaveManager.Instance.AddCoinsOutsideOfStage(60);
                    });
                    break;
                case 7:
                    // Day seven gives the character if it is not owned yet, otherwise 200 coins
                    // instead.
                    if (SaveManager.Instance.HasOwnedCharacter(CharacterId.Honey))
                    {
                        item.SetAwardAction(delegate
                        {
                            SaveManager.Instance.AddCoinsOutsideOfStage(200);
                        });
                    }
                    else
                    {
                        item.SetAwardAction(delegate
                        {
                            SaveManager.Instance.AddOwnedCharacter(CharacterId.Honey);
                        });
                    }
                    break;
                default:
                    break;
            }
        }
    }
    private void RefreshDiscountText()
    {
        // Rate 100 means no discount, so both discount labels are hidden and the plain base price
        // is shown.
        int discountRate = discountRateList[currentSignDays];
        if (discountRate == 100)
        {
            discountText.gameObject.SetActive(false);
            discount2Text.gameObject.SetActive(false);
            priceText.text = "9元购买";
        }
        else
        {
            discountText.gameObject.SetActive(true);
            discount2Text.gameObject.SetActive(true);
            discountText.text = discountRate.ToString() + "折";
            discount2Text.text = discountRate.ToString() + "折";
            // For example, 2 sign-ins give rate 90, so the labels read "90折" and the price reads
            // "8.10元购买".
            float money = 9 * ((float)discountRate / 100);
            priceText.text = money.ToString("F2") + "元购买";
        }
    }
    private bool isOneDay(DateTime t1, DateTime t2)
    {
        // Compares only year, month and day, so the time of day plays no part.
        if (t1.Year == t2.Year && t1.Month == t2.Month && t1.Day == t2.Day)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void CheckSignWave()
    {
        // Only inside the activity window does this set the period label and possibly reset the
        // count; outside it, nothing changes.
        if (new DateTime(2021, 6, 11, 0, 0, 0) < ActivityDateCenter.Instance.GetCurrentTime() && ActivityDateCenter.Instance.GetCurrentTime() < new DateTime(2021, 6, 20, 23, 59, 59))
        {
            signTimeSpanText.text = "活动持续时间: 2021.06.11-2021.06.20";

            // A last sign-in before the window start means the count belongs to an earlier period,
            // so counting restarts from 0.
            if (lastSignDate < new DateTime(2021, 6, 11, 0, 0, 0))
            {
                currentSignDays = 0;
            }
        }
    }

}
