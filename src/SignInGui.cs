/*
 * Seven-day sign-in panel for an activity period. The signed-day count lives in SaveManager behind
 * cnActivitySignDay. Start binds each unit's coin reward, marks units already signed, and enables
 * the sign-in button only inside the activity when no sign-in happened today. Signing plays the
 * unit's tag animation; when it ends, the coins are paid and the static soundAction plays the
 * sound and refreshes the coin text. The count also selects a discount percentage for a paid skin
 * offer.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using UnityEngine.UI;

public class SignInGui : MenuPanel
{
	public static SignInGui instance;

    /// <summary>
    /// Static, so units can call it without a panel reference. Each Awake adds PlaySignInSound as
    /// another subscriber.
    /// </summary>
    public static Action soundAction;

    [Header("金币")]
	public Text coinText;

	[Header("签到单元")]
	public List<SignInUnit> signInUnitList;

	[Header("领奖音效播放器")]
	public AudioSource audioSource;

    public Button signInBtn;

    [Header("更多奖励模块")]
    public Text discontentText;
    public Button buyBtn;



    /// <summary>
    /// Number of days signed so far, read and written straight through to the save. It also indexes
    /// the next unit to sign.
    /// </summary>
    public int cnActivitySignDay
    {
		get
		{
			return SaveManager.Instance.ExpandSave_Get_cnActivitySignInDay();
		}
		set
		{
			SaveManager.Instance.ExpandSave_Set_cnActivitySignInDay(value);
		}
    }





    /// <summary>
    /// Base price of the skin offer before the discount.
    /// </summary>
    private float godOfWealthPrice = 9f;
	/// <summary>
	/// Percent of the base price for each signed-day count; counts beyond the last entry use 66.
	/// </summary>
	private List<int> discountList = new List<int> { 100, 95, 90, 85, 75, 70, 66 };

    private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
        signInBtn.onClick.AddListener(SignInBtn_onClick);
        buyBtn.onClick.AddListener(BuyMoreRewards_onClick);
		soundAction += PlaySignInSound;
	}


	private void Start()
	{
		// Units 0 to 6 pay 10, 25, 45, 70, 100, 135 and 200 coins. The list must hold at least
		// seven units, or indexing throws.
		this.signInUnitList[0].getAwardHandler(delegate()
		{
			SaveManager.Instance.AddCoinsOutsideOfStage(10);
		});
		this.signInUnitList[1].getAwardHandler(delegate()
		{
			SaveManager.Instance.AddCoinsOutsideOfStage(25);
		});
		this.signInUnitList[2].getAwardHandler(delegate()
		{
			SaveManager.Instance.AddCoinsOutsideOfStage(45);
		});
		this.signInUnitList[3].getAwardHandler(delegate()
		{
			SaveManager.Instance.AddCoinsOutsideOfStage(70);
		});
		this.signInUnitList[4].getAwardHandler(delegate()
		{
			SaveManager.Instance.AddCoinsOutsideOfStage(100);
		});
		this.signInUnitList[5].getAwardHandler(delegate()
		{
			SaveManager.Instance.AddCoinsOutsideOfStage(135);
		});
		this.signInUnitList[6].getAwardHandler(delegate()
		{
			SaveManager.Instance.AddCoinsOutsideOfStage(200);
		});
		foreach (SignInUnit signInUnit in this.signInUnitList)
		{
            // With a count of 3, units with sequenceId 0, 1 and 2 show as already signed.
            if (signInUnit.sequenceId < this.cnActivitySignDay)
            {
                signInUnit.ShowGotTag();
            }
		}



        if (!ActivityDateCenter.Instance.isInCNActivity())
        {
            signInBtn.interactable = false;
        }
        else
        {
            // Only one sign-in per calendar day, compared by year, month and day, and none after the
            // last unit.
            if(isOneDay(SaveManager.Instance.ExpandSave_Get_cnLastSignInDay(), ActivityDateCenter.Instance.GetCurrentTime()) || cnActivitySignDay >= signInUnitList.Count)
            {
                signInBtn.interactable = false;
            }
            else
            {
                Debug.Log("监管时间信息：");
                Debug.Log("DateTime.Now : " + ActivityDateCenter.Instance.GetCurrentTime());
                Debug.Log("SaveManager.Instance.ExpandSave_Get_cnLastSignInDay() : " + SaveManager.Instance.ExpandSave_Get_cnLastSignInDay());

            }
        }

        // For example, a count of 2 shows 90; a count of 9 is clamped to index 6 and shows 66.
        discontentText.text = discountList[Mathf.Min(cnActivitySignDay, discountList.Count - 1)].ToString();
    }

    public override void OnOpened(Hashtable data)
	{
		base.OnOpened(data);
		RefreshCoins();
	}

	public override void OnWillClose()
	{
		base.OnWillClose();
	}

	public override void RefreshCoins()
	{
		base.RefreshCoins();
		coinText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
	}

    private void SignInBtn_onClick()
    {
        // The button is disabled at once, so a second tap during the 0.2 s scale tween does not
        // sign again.
        signInBtn.interactable = false;
        signInBtn.transform.DOScale(Vector3.one * 1.1f, 0.2f);
        // Indexes by the signed-day count before incrementing; Start keeps the button disabled
        // once every unit is signed.
        signInUnitList[cnActivitySignDay].ShowGotTagAnim();
        cnActivitySignDay += 1;
        // Stores the sign-in time, so opening the panel again later the same day keeps the button
        // disabled.
        SaveManager.Instance.ExpandSave_Set_cnLastSignInDay(ActivityDateCenter.Instance.GetCurrentTime());
        discontentText.text = discountList[Mathf.Min(cnActivitySignDay, discountList.Count - 1)].ToString();
    }

    private void PlaySignInSound()
	{
		this.audioSource.Play();
		RefreshCoins();
	}

    private bool isOneDay(DateTime t1, DateTime t2)
    {
        return t1.Year == t2.Year && t1.Month == t2.Month && t1.Day == t2.Day;
    }
    private void BuyMoreRewards_onClick()
    {
        // Price is 9 × percent × 0.01, passed as text. For example, a count of 4 gives 9 × 75 ×
        // 0.01 = 6.75.
        Plugin_Miririo.Instance.BuyFreedom(Products.TheGodOfWealthFree.ToString(), "财神皮肤", (godOfWealthPrice * discountList[Mathf.Min(cnActivitySignDay, discountList.Count - 1)] * 0.01).ToString(), "sp1020201207", "59", string.Empty, "59");
    }

    /// <summary>
    /// Called after a successful purchase; disables the buy button so this panel instance cannot
    /// buy the offer again.
    /// </summary>
    public void BuyMoreRewads_Success_Callback()
    {
        MenuSystem.ShowPopupMessage(MessagePopup.IconType.Info, "恭喜您获得财神爷皮肤", 1, new Color[] { Database.Instance.GetColor(ColorType.ButtonGreen) }, new string[] { "确定" },
            delegate (int index)
            {
                MenuSystem.popupLayer.CloseCurrent();
            });
        buyBtn.interactable = false;
    }


}
