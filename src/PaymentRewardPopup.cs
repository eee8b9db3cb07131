/*
 * A popup whose action button starts a purchase of the PaymentReward product, named by its enum
 * string, and whose close button closes the popup. Opening it reports a Statistics event. No
 * reward is granted in this class.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PaymentRewardPopup : MenuPanel
{

    [Space]
    public Button actionBtn;
    public Button closeBtn;

    private Products product;

    // Start is called before the first frame update
    private void Start()
    {
        product = Products.PaymentReward;
        actionBtn.onClick.AddListener(actionBtn_onClick);
        closeBtn.onClick.AddListener(closeBtn_onClick);

    }


    private void closeBtn_onClick()
    {
        ButtonCloseCurrentPopup();
    }

    private void actionBtn_onClick()
    {
        // This panel keeps no bought state, so each click requests the purchase again.
        Plugin_Miririo.Instance.Buy(product.ToString());
    }

    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);
        Debug.Log("PassTutorialPopup Windows opened");

        Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_pop_PaymentReward.ToString(), "玩家弹出付费奖励的人数", "无");

    }

    public override void OnWillClose()
    {
        base.OnWillClose();
    }
}
