/*
 * Shows the month and day thirty days after the last goods purchase stored in SaveManager, or
 * hides that text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OneMonthTip : MonoBehaviour
{
	public Text timeTipText;

	public void Show()
	{
		timeTipText.gameObject.SetActive(true);
		DateTime dateTime = SaveManager.Instance.ExpandSave_Get_LastBuyGoods() + new TimeSpan(30, 0, 0, 0);
		timeTipText.text = string.Format("到期时间:{0}月{1}日", dateTime.Month, dateTime.Day);
	}

	public void Hide()
	{
		timeTipText.gameObject.SetActive(false);
	}
}
