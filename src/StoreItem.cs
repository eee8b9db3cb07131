/*
 * Drives one store entry. Initialize builds the coin label from the pack set on the object, then
 * ConfirmDiscountInfo replaces productToBuy with the variant for the current discount rate, shows
 * its price after a short delay and, when flagged, a discount tag with a highlight. Purchases go
 * to the owning StoreGui, and selection reaches it only on the Unity platform type.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StoreItem : MonoBehaviour, ISelectHandler
{
    public List<EnabledPlatformTypes> enabledPlatformTypes;
    public Products productToBuy;
    public Text priceText;
    public Text coinText;
    public Text buyText;
    public List<StoreItemDetail> storeItemDetailList;
    public DiscountTag countTag;
    public GameObject BrightenPrefab;
    public Transform GraphicsTrans;
    private StoreGui storeGui;
    private int index;

    public int Index { get { return index; } }

    public void Initialize(StoreGui storeGui, int index)
    {
        this.index = index;
        this.storeGui = storeGui;
        if (coinText != null) coinText.text = "\u00A0+\u00A0";
        // Runs before ConfirmDiscountInfo replaces productToBuy, so the amount comes from the
        // product set on the object and every discount variant of a pack shows the same count.
        switch (productToBuy)
        {
            case Products.SmallCoinPack:
            case Products.D90_SmallCoinPack:
            case Products.D80_SmallCoinPack:
            case Products.D70_SmallCoinPack:
                coinText.text += ConfigDatabase.Instance.storeCoinsConfig.smallCoins.ToString();
                break;
            case Products.MediumCoinPack:
            case Products.D90_MediumCoinPack:
            case Products.D80_MediumCoinPack:
            case Products.D70_MediumCoinPack:
                coinText.text += ConfigDatabase.Instance.storeCoinsConfig.mediumCoins.ToString();
                break;
            case Products.LargeCoinPack:
            case Products.D90_LargeCoinPack:
            case Products.D80_LargeCoinPack:
            case Products.D70_LargeCoinPack:
                coinText.text += ConfigDatabase.Instance.storeCoinsConfig.largeCoins.ToString();
                break;
        }
        priceText.text = string.Empty;
        ConfirmDiscountInfo();
    }

    public void ButtonBuyPressed()
    {
        Debug.Log("购买触发.....   " + productToBuy.ToString());

        // A one-month purchase is refused until 30 days have passed since the saved last purchase
        // time; if it was bought 10 days ago, the method returns.
        if ((productToBuy == Products.OneMonthNoAd) && (System.DateTime.Now - SaveManager.Instance.ExpandSave_Get_LastBuyGoods() < new System.TimeSpan(30, 0, 0, 0)))
        {
            return;
        }

        storeGui.PurchaseItem(productToBuy);
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (PlatformChecker.PlatformType == PlatformTypes.Unity)
        {
            storeGui.ItemSelected(this);
        }
    }

    public void ConfirmDiscountInfo()
    {
        int rateIndex = CheckGameStatus.Instance.DiscountRate;
        // DiscountRate serves as the list index and, cast below, as the ProductRate, so the list
        // needs one entry per rate in enum order.
        StoreItemDetail tmp = storeItemDetailList[rateIndex];
        productToBuy = tmp.product;

        StartCoroutine(DelayShow(tmp));

        var rate = (ProductRate)rateIndex;

        if (rate != ProductRate.HalfPrice && tmp.showTag)
        {
            countTag.gameObject.SetActive(true);
            GameObject brighten = GameObject.Instantiate(BrightenPrefab);
            brighten.transform.SetParent(GraphicsTrans);
            brighten.transform.localPosition = Vector3.zero;
            // As first sibling, the highlight draws behind the item's other graphics; each call
            // that reaches here adds one more instance.
            brighten.transform.SetAsFirstSibling();
            StartCoroutine(DelayCountChange(rate));
        }
    }

    IEnumerator DelayShow(StoreItemDetail tmp)
    {
        yield return new WaitForSeconds(0.2f);
        buyText.text = tmp.price + "¥";
    }

    IEnumerator DelayCountChange(ProductRate rate)
    {
        yield return new WaitForSeconds(0.2f);
        countTag.ShowDiscountTag(rate);
    }
}

[Serializable]
public class StoreItemDetail
{
    public ProductRate rate;
    public Products product;
    public string price;
    public bool showTag;
}
