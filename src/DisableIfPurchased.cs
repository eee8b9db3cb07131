/*
 * Hides its GameObject once the purchase named by product is owned. It checks on every enable and
 * on every application focus change. While SaveManager is not yet available, each check retries
 * four frames later until it is.
 */
using UnityEngine;
using System.Collections;

public class DisableIfPurchased : MonoBehaviour
{
    public string product;

    public void Check()
    {
        if (SaveManager.Instance == null)
        {
            StartCoroutine(CheckLater());
            return;
        }

        // product must exactly match a Products member name or Enum.Parse throws. Members other
        // than RemoveAds and UnlockAll leave the object active.
        Products type = (Products)System.Enum.Parse(typeof(Products), product);

        switch (type)
        {
            case Products.RemoveAds:
                if (SaveManager.Instance.IsRemoveAdsPurchased())
                {
                    gameObject.SetActive(false);
                }
                break;

            case Products.UnlockAll:
                if (SaveManager.Instance.IsUnlockedAll())
                {
                    gameObject.SetActive(false);
                }
                break;
        }
    }

    private IEnumerator CheckLater()
    {
        yield return null;
        yield return null;
        yield return null;
        yield return null;

        Check();
    }

    void OnEnable()
    {
        Check();
    }

    void OnApplicationFocus(bool focus)
    {
        Check();
    }
}
