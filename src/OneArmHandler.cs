/*
 * Drives one spin. Each time the object is enabled, it starts every slot one frame later and
 * reports the machine as working. The stop button asks the machine for the selected gifts and
 * stops slot i on gift i. OpenGainButton counts finished reports and shows the collect button
 * after three; clicking it hides this object, hands out the gift and reports the machine idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OneArmHandler : MonoBehaviour
{
    private void Awake()
	{
		gain_btn.onClick.AddListener(GainBtn_onClick);
		stop_btn.onClick.AddListener(StopBtn_onClick);
		slots = new List<OneArmSlot>(GetComponentsInChildren<OneArmSlot>());
	}

	private void OnEnable()
	{
		StartCoroutine(PlaySlotsCor());
	}

    public Button gain_btn;
    public Button stop_btn;

    public OneArmMachine myMachine;
    public GameObject shineRayPrefab;
    public List<OneArmSlot> slots;
    private int okCount;
    private bool isStoped;

	private IEnumerator PlaySlotsCor()
	{
		// Waits one frame after enabling before starting the slots.
		yield return null;
		okCount = 0;
		foreach (OneArmSlot oneArmSlot in slots)
		{
			oneArmSlot.Play();
		}
		myMachine.SendEvent_OnMachineChanged(true);
		isStoped = false;
		gain_btn.gameObject.SetActive(false);
	}

	private void GainBtn_onClick()
	{
		gameObject.SetActive(false);
		myMachine.PoolsGetGift();
		myMachine.SendEvent_OnMachineChanged(false);
	}

	private void StopBtn_onClick()
	{
		// Repeat taps are ignored until the next spin resets isStoped.
		if (isStoped)
		{
			return;
		}
		// Entry i drives slots[i], so the list must not hold more gifts than there are slots.
		List<int> selectedGifts = myMachine.PoolsSelectGift();
		for (int i = 0; i < selectedGifts.Count; i++)
		{
			slots[i].Stop(selectedGifts[i]);
		}
		isStoped = true;
	}

	public void OpenGainButton()
	{
		okCount++;
		// The third report resets the count and reveals the collect button.
		if (okCount == 3)
		{
			okCount = 0;
			gain_btn.gameObject.SetActive(true);
		}
	}
}
