/*
 * Drives a slot machine panel with one free daily spin and a limited number of paid spins. The
 * daily flag and the spin count are read from and written to SaveManager, not cached here. Either
 * button calls DoAction, which activates the handler object, and then updates the saved state and
 * the buttons. Awake builds three GiftPool instances, each holding six reward actions;
 * PoolsSelectGift draws one result per pool and PoolsGetGift applies each pool's gained unit.
 * SendEvent_OnMachineChanged passes a working flag on to event subscribers.
 */
using ElmeTia;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Signature for OnMachineChanged subscribers; the flag is the value given to
/// SendEvent_OnMachineChanged.
/// </summary>
public delegate void OnMachineChanged(bool isChanged);
public class OneArmMachine : MonoBehaviour
{
    [Header("组件引用")]
    public Text infoText;
    public Button b0_btn;
    public Button b1_btn;

    [Header("花费金币摇奖UI")]
    public Text b1_coinText;
    public Text b1_residueText;


    public event OnMachineChanged OnMachineChanged;
    /// <summary>
    /// Maps the number of paid spins left to their coin price: with 3 left a spin costs 10, then
    /// 15, and the last one costs 20.
    /// </summary>
    private Dictionary<int,int> Btn2InfoDict = new Dictionary<int, int>() {
        {3,10},
        {2,15},
        {1,20}
    };

    public OneArmHandler handler;
    /// <summary>
    /// Within this class it is set only by SendEvent_OnMachineChanged, and only when the event has
    /// subscribers.
    /// </summary>
    public bool isWorking;

    private GiftPool pool0;
    private GiftPool pool1;
    private GiftPool pool2;
    public bool DayCanDrawLottery
    {
        get
        {
            return SaveManager.Instance.DailyChallengeSave_Get_dayCanDrawLottery();
        }
        set
        {
            SaveManager.Instance.DailyChallengeSave_Set_dayCanDrawLottery(value);
        }
    }
    /// <summary>
    /// Looks up the price for the current ResidueDegree; any count outside 1 to 3, such as 0, gives
    /// a price of 0.
    /// </summary>
    public int CoinPerTime
    {
        get
        {
            if (Btn2InfoDict.ContainsKey(ResidueDegree))
            {
                return Btn2InfoDict[ResidueDegree];
            }
            return 0;
        }
    }
    public int ResidueDegree
    {
        get
        {
            return SaveManager.Instance.DailyChallengeSave_Get_residueDegree();
        }
        set
        {
            SaveManager.Instance.DailyChallengeSave_Set_residueDegree(value);
        }
    }

    private void Awake()
    {
        b0_btn.onClick.AddListener(b0_btn_onClick);
        b1_btn.onClick.AddListener(b1_btn_onClick);
        InitPools();
    }

    private void OnEnable()
    {
        // Each enable schedules a refresh, and the coroutine waits one frame before it reads the
        // saved state.
        StartCoroutine(RefreshUICor());
    }

    IEnumerator RefreshUICor()
    {
        yield return null;
        RefreshUI();
    }
    void RefreshUI()
    {
        if (DayCanDrawLottery)
        {
            b0_btn.interactable = true;
        }
        else
        {
            b0_btn.interactable = false;
        }
        // The paid button stays usable while at least one paid spin is left.
        if (ResidueDegree >0 )
        {
            b1_btn.interactable = true;
        }
        else
        {
            b1_btn.interactable = false;
        }

        b1_coinText.text = CoinPerTime.ToString();
        b1_residueText.text = ResidueDegree.ToString();
    }
    /// <summary>
    /// Each unit pairs a number with a reward callback, and AssignGfitUnitRange is called on a pool
    /// only after all six of its units are added. pool1 also holds a shield reward and pool2 holds
    /// two character unlocks besides coins.
    /// </summary>
    void InitPools()
    {
        pool0 = new GiftPool();
        pool1 = new GiftPool();
        pool2 = new GiftPool();

        pool0.AddGiftUnit(new GiftUnit(45, () => { SaveManager.Instance.AddCoinsOutsideOfStage(1); }));
        pool0.AddGiftUnit(new GiftUnit(25, () => { SaveManager.Instance.AddCoinsOutsideOfStage(2); }));
        pool0.AddGiftUnit(new GiftUnit(15, () => { SaveManager.Instance.AddCoinsOutsideOfStage(5); }));
        pool0.AddGiftUnit(new GiftUnit(9, () => { SaveManager.Instance.AddCoinsOutsideOfStage(10); }));
        pool0.AddGiftUnit(new GiftUnit(5, () => { SaveManager.Instance.AddCoinsOutsideOfStage(15); }));
        pool0.AddGiftUnit(new GiftUnit(1, () => { SaveManager.Instance.AddCoinsOutsideOfStage(20); }));
        pool0.AssignGfitUnitRange();

        pool1.AddGiftUnit(new GiftUnit(40, () => { SaveManager.Instance.AddCoinsOutsideOfStage(5); }));
        pool1.AddGiftUnit(new GiftUnit(25, () => { SaveManager.Instance.AddCoinsOutsideOfStage(10); }));
        pool1.AddGiftUnit(new GiftUnit(10, () => { SaveManager.Instance.AddCoinsOutsideOfStage(15); }));
        pool1.AddGiftUnit(new GiftUnit(10, () => { SaveManager.Instance.AddCoinsOutsideOfStage(20); }));
        pool1.AddGiftUnit(new GiftUnit(5, () => { SaveManager.Instance.AddCoinsOutsideOfStage(50); }));
        pool1.AddGiftUnit(new GiftUnit(5, () => { SaveManager.Instance.SetPlayerNextLevelShieldCount(3); }));
        pool1.AssignGfitUnitRange();

        pool2.AddGiftUnit(new GiftUnit(56, () => { SaveManager.Instance.AddCoinsOutsideOfStage(15); }));
        pool2.AddGiftUnit(new GiftUnit(25, () => { SaveManager.Instance.AddCoinsOutsideOfStage(20); }));
        pool2.AddGiftUnit(new GiftUnit(15, () => { SaveManager.Instance.AddCoinsOutsideOfStage(50); }));
        pool2.AddGiftUnit(new GiftUnit(4, () => { SaveManager.Instance.AddCoinsOutsideOfStage(70); }));
        pool2.AddGiftUnit(new GiftUnit(10, () => { SaveManager.Instance.AddOwnedCharacter(CharacterId.Ox); }));
        pool2.AddGiftUnit(new GiftUnit(5, () => { SaveManager.Instance.AddOwnedCharacter(CharacterId.Mia);}));
        pool2.AssignGfitUnitRange();
    }
    /// <summary>
    /// Returns one index per pool, in the order pool0, pool1, pool2.
    /// </summary>
    public List<int> PoolsSelectGift()
    {
        int index0 = pool0.DoSelectGiftUnit();
        int index1 = pool1.DoSelectGiftUnit();
        int index2 = pool2.DoSelectGiftUnit();
        List<int> list = new List<int>();
        list.Add(index0);
        list.Add(index1);
        list.Add(index2);
        return list;
    }

    /// <summary>
    /// Applies the gained unit of each pool, in the same pool order that PoolsSelectGift uses.
    /// </summary>
    public void PoolsGetGift()
    {
        pool0.DoGainGiftUnit();
        pool1.DoGainGiftUnit();
        pool2.DoGainGiftUnit();
    }
    public void SendEvent_OnMachineChanged(bool _isWorking)
    {
        // With no subscribers, isWorking is also left unchanged.
        if(OnMachineChanged != null)
        {
            isWorking = _isWorking;
            OnMachineChanged(_isWorking);
        }
    }
    private void b0_btn_onClick()
    {
        // The spin starts before the daily flag is cleared; RefreshUI then disables the free
        // button.
        DoAction();
        DayCanDrawLottery = false;
        RefreshUI();

        Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_click_dayFree.ToString(), "[老虎机]点击“每日奖励摇”的人数", "无");
    }

    private void b1_btn_onClick()
    {
        // The price is read before ResidueDegree is lowered. With 3 spins left, 8 coins makes the
        // click do nothing, while 12 coins pays 10.
        if(SaveManager.Instance.GetTotalCollectedCoins() < CoinPerTime)
        {
            return;
        }
        SaveManager.Instance.ReduceCoins(CoinPerTime);

        // The event reported matches the price just paid, because the count still holds its value
        // from before the spin.
        switch (ResidueDegree)
        {
            case 3:
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_click_10coinCount.ToString(), "[老虎机]点击“10金币/次”的人数", "无");
                break;
            case 2:
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_click_15coinCount.ToString(), "[老虎机]点击“15金币/次”的人数", "无");
                break;
            case 1:
                Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_click_20coinCount.ToString(), "[老虎机]点击“20金币/次”的人数", "无");
                break;
        }

        DoAction();

        // Each paid spin lowers the count, so the next price goes up. At 0, RefreshUI disables the
        // button and shows a price of 0.
        ResidueDegree-=1;
        RefreshUI();
    }
    void DoAction()
    {
        Debug.Log("老虎机摇奖");
        // Only logs and activates the handler's GameObject.
        handler.gameObject.SetActive(true);
    }
}
