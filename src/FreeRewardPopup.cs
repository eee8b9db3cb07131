/*
 * A one-off reward popup. Opening it reports a Statistics event. The action button adds 20 coins,
 * sets the next-level shield count to 1, tells CheckGameStatus that coins changed, reports a
 * second event and closes the popup. The close button only closes it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FreeRewardPopup : MenuPanel
{

    [Space]
    public Button actionBtn;
    public Button closeBtn;
    // Start is called before the first frame update

    private void Start()
    {
        // Listeners are added in Start, which runs once per component, so reopening the popup does
        // not register them again.
        actionBtn.onClick.AddListener(actionBtn_onClick);
        closeBtn.onClick.AddListener(closeBtn_onClick);
    }

    private void closeBtn_onClick()
    {
        ButtonCloseCurrentPopup();
    }

    private void actionBtn_onClick()
    {
        SaveManager.Instance.AddCoinsOutsideOfStage(20);
        SaveManager.Instance.SetPlayerNextLevelShieldCount(1);
        CheckGameStatus.Instance.CoinChanged();

        Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_pop_FreeReward_receive.ToString(), "玩家领取免费奖励的人数", "无");

        ButtonCloseCurrentPopup();
    }

    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);
        Debug.Log("PassTutorialPopup Windows opened");
        Debug.Log(this.GetType().Name + "打开了");

        Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_pop_FreeReward.ToString(), "玩家通关弹出免费奖励的人数", "无");
    }

    public override void OnWillClose()
    {
        Debug.Log(this.GetType().Name + "关闭了");
        base.OnWillClose();
    }
}
