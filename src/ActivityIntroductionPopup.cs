/*
 * A menu panel whose lifecycle overrides only call the base class; CloseSelf closes the current
 * popup and then starts OpenBlindBoxPopup, a coroutine that yields once and ends.
 */
using System.Collections;
using UnityEngine;

public class ActivityIntroductionPopup : MenuPanel
{
    
    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);
    }

    public override void OnWillClose()
    {
        base.OnWillClose();
    }

    public override void RefreshCoins()
    {
        base.RefreshCoins();
    }

    public void CloseSelf()
    {
        ButtonCloseCurrentPopup();
        StartCoroutine(OpenBlindBoxPopup());
    }
    IEnumerator OpenBlindBoxPopup()
    {
        yield return 50;
    }
}
