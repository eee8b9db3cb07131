/*
 * A menu panel that reports a Statistics event through Plugin_Miririo each time it opens;
 * BuyBlindBox requests a purchase of the OneMonthNoAd product and passes the enum name as the
 * product id.
 */
using System.Collections;
using UnityEngine;

public class BlindPopup : MenuPanel
{
    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);

        Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_popCheap_Open.ToString(), "每日特价弹窗打开", "无");
    }

    public override void OnWillClose()
    {
        base.OnWillClose();
    }

    public override void RefreshCoins()
    {
        base.RefreshCoins();
    }

    
    public void BuyBlindBox()
    {
        Plugin_Miririo.Instance.Buy(Products.OneMonthNoAd.ToString());
    }

}
