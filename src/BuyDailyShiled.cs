/*
 * A one-time shop button that trades CostCoins for AddDailyShieldCounts next-level daily shields,
 * then recolors its two images from NotPurchaseColor to PurchasedColor.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BuyDailyShiled : MonoBehaviour
{
    public Image BaseImg1, BaseImg2;
    public bool IsPurchased = false;
    public Button BuyBtn;
    public Color NotPurchaseColor = Color.green;
    public Color PurchasedColor = Color.grey;
    public int CostCoins = 30;
    public int AddDailyShieldCounts = 3;
    private void Awake()
    {
        BuyBtn.onClick.AddListener(BuyDailyShiled_onClick);
        RefreshSelfUI();
    }
    private void BuyDailyShiled_onClick()
    {
        // if player don't purchased, but he has the enough money 
        if (!IsPurchased && SaveManager.Instance.GetTotalCollectedCoins() >= CostCoins )
        {
            // The shield grant, the coin deduction and the broadcast happen only together;
            // otherwise the click does nothing. IsPurchased is not saved by this code.
            SaveManager.Instance.SetPlayerNextLevelDailyShieldCount(AddDailyShieldCounts);
            SaveManager.Instance.ShowPlayerNextLevelDailyShieldCount();
            SaveManager.Instance.ReduceCoins(CostCoins);
            // Raised after the deduction so OnCoinCountChange subscribers read the new total.
            CheckGameStatus.Instance.CoinChanged();
            IsPurchased = true;
            RefreshSelfUI();
        }
    }
    private void RefreshSelfUI()
    {
        if (!IsPurchased)
        {
            BaseImg1.color = NotPurchaseColor;
            BaseImg2.color = NotPurchaseColor;
        }
        else
        {
            BaseImg1.color = PurchasedColor;
            BaseImg2.color = PurchasedColor;
        }

    }
}
