/*
 * A menu panel whose open and close only call the MenuPanel base behaviour.
 */
using UnityEngine;
using System.Collections;

public class WaitAdBlocker : MenuPanel
{
    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);
    }

    public override void OnWillClose()
    {
        base.OnWillClose();
    }
}
