/*
 * Shows a discount digit in a child Text, which is found on first use and then cached.
 */
using UnityEngine;
using UnityEngine.UI;
public class DiscountTag : MonoBehaviour
{
    private Text discountText;

    public Text DiscountText
    {
        get
        {
            if (discountText == null)
            {
                discountText = transform.GetComponentInChildren<Text>();
            }
            return discountText;
        }
    }
    public void ShowDiscountTag(ProductRate rate)
    {
        string discount = null;
        // original, and any rate not listed, leaves discount null, which clears the text; per90
        // shows 9, per80 shows 8 and per70 shows 7.
        switch (rate)
        {
            case ProductRate.original:
                break;
            case ProductRate.per90:
                discount = "9";
                break;
            case ProductRate.per80:
                discount = "8";
                break;
            case ProductRate.per70:
                discount = "7";
                break;
        }
        DiscountText.text = discount;
    }

}
