/*
 * Menu panel around the slot machine. It subscribes to the machine's OnMachineChanged event from
 * Start until OnDestroy. While a spin runs it hides the coin display, back button and idle
 * machine; when the spin ends it restores them and refreshes the coin total.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OneArmGui : MenuPanel
{
	[Header("面板UI")]
	public Text coinText;

	public GameObject coinObj;

	public Button backBtn;

	public GameObject handlerPanel;

	public GameObject entityMachine;
		
	[Header("老虎机")]
	public OneArmMachine oneAramMachine;

	private void Start()
	{
		oneAramMachine.OnMachineChanged += OnMahineChanged;
	}


	private void OnDestroy()
	{
		oneAramMachine.OnMachineChanged -= OnMahineChanged;
	}

	public override void OnOpened(Hashtable data)
	{
		base.OnOpened(data);
		Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_enter_oneArmMachine.ToString(), "[老虎机]进入每日奖励摇的人数", "无");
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

	private void OnMahineChanged(bool isWorking)
	{
		// Because the back button is hidden while spinning, the panel cannot be left mid-spin.
		if (isWorking)
		{
			coinObj.SetActive(false);
			backBtn.gameObject.SetActive(false);
			entityMachine.SetActive(false);
			return;
		}
		coinObj.SetActive(true);
		backBtn.gameObject.SetActive(true);
		RefreshCoins();
		entityMachine.SetActive(true);
	}
}
