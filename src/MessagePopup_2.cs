/*
 * A popup panel whose only addition, ChenkPoint, asks Plugin_Miririo to buy the
 * "FreeCheckpoints_1" product.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MessagePopup_2 : MenuPanel
{
    public override void OnOpened(Hashtable data)
    {
        base.OnOpened(data);
    }

    public override void OnWillClose()
    {
        base.OnWillClose();
    }
	public void ChenkPoint()
	{
		Plugin_Miririo.Instance.Buy("FreeCheckpoints_1");
	}
}
