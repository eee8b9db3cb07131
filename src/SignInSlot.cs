/*
 * One sign-in slot with three states. ChangeStatus sets the label, background color, effect and
 * which showList objects are visible. A tap in the waiting state runs the award action, raises
 * onSignSlotGet and switches to signed. Slots with more than two showList entries show entry 2 or
 * entry 0, depending on whether the Kid character is owned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SignInSlot : MonoBehaviour
{
	public enum SignInSlotStatus
	{
		CanNot,
		IsSigned,
		WaitSigned
	}


	public int Id;
	public Text signText;

	public Image baseImg;

	public Button signButton;

	public GameObject[] showList;

	public GameObject effect;

	public SignInSlot.SignInSlotStatus myStatus;

	/// <summary>
	/// Set through SetAwardAction. While it is null, DoGetAward does nothing, and the event is not
	/// raised either.
	/// </summary>
	public Action getAwardAction;

	public event SignInSlot.SignSlotEventHandler onSignSlotGet;

	private void Awake()
	{
		this.signButton.onClick.AddListener(this.SignBtn_onClick);
	}

	public void Init(SignInSlot.SignInSlotStatus _status)
	{
		this.ChangeStatus(_status);
		this.CheckSwitchItem();
	}

	public void ChangeStatus(SignInSlot.SignInSlotStatus _status)
	{
		this.myStatus = _status;
		switch (this.myStatus)
		{
		case SignInSlot.SignInSlotStatus.CanNot:
			this.effect.SetActive(false);
			// Every state needs showList to hold at least two entries.
			this.showList[1].SetActive(false);
			this.showList[0].SetActive(true);
			this.baseImg.color = Color.white;
			this.signText.text = "未签到";
			return;
		case SignInSlot.SignInSlotStatus.IsSigned:
				// With two or fewer entries, only the first two are toggled.
				if (this.showList.Length <= 2)
				{
					this.showList[0].SetActive(false);
					this.showList[1].SetActive(true);
				}
				else if (this.showList[0].activeSelf)
				{
					this.showList[0].SetActive(false);
					this.showList[1].SetActive(true);
					this.showList[2].SetActive(false);
				}
				else
				{
					this.CheckSwitchItem();
				}
			this.effect.SetActive(false);
			this.baseImg.color = Color.white;
			this.signText.text = "已签到";
			return;
		case SignInSlot.SignInSlotStatus.WaitSigned:
			this.effect.SetActive(true);
			this.showList[1].SetActive(false);
			this.showList[0].SetActive(true);
			this.baseImg.color = Color.green;
			this.signText.text = "签 到";
			return;
		default:
			return;
		}
	}

	public void SetAwardAction(Action _action)
	{
		this.getAwardAction = _action;
	}

	private void DoGetAward()
	{
		if (this.getAwardAction != null)
		{
			Debug.Log("DoGetAward :  获取奖励");
			this.getAwardAction();
			this.OnSignSlotGet();
		}
	}

	private void CheckSwitchItem()
	{
		// Applies only to slots with more than two entries that are not yet signed. All entries
		// are hidden, then entry 2 shows while Kid is not owned, and entry 0 shows otherwise.
		if (this.showList.Length > 2 && myStatus != SignInSlotStatus.IsSigned)
		{
			foreach (GameObject item in this.showList)
			{
				item.SetActive(false);
			}
			if (!SaveManager.Instance.HasOwnedCharacter(CharacterId.Kid))
			{
				this.showList[2].SetActive(true);
				return;
			}
			this.showList[0].SetActive(true);
		}
	}

	private void OnSignSlotGet()
	{
		if (this.onSignSlotGet != null)
		{
			this.onSignSlotGet();
		}
	}

	private void SignBtn_onClick()
	{
		// A tap in WaitSigned pays once and leaves that state, so a second tap is ignored.
		if (this.myStatus == SignInSlot.SignInSlotStatus.WaitSigned)
		{
			this.DoGetAward();
			this.ChangeStatus(SignInSlot.SignInSlotStatus.IsSigned);
		}
	}

	public delegate void SignSlotEventHandler();
}
