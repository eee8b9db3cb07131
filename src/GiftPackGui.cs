/*
 * Shop panel for a daily-limited gift pack. It filters the configured product list, shows one
 * product at a time, lets the player pay coins to rotate to the next product, and starts a
 * purchase through the plugin. The result comes back through BuySuccessCallback, which grants
 * coins or a character by product id, spends one of the day's remaining purchases, drops the
 * bought product from rotation and redraws. The remaining-purchase count in SaveManager gates both
 * buying and switching. At zero the panel shows the sold-out state and clears currentProduct, so
 * the buy button does nothing.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Security.AccessControl;
using UnityEngine;
using UnityEngine.UI;

public class GiftPackGui : MenuPanel
{
	public static GiftPackGui Instance;
	[Header("硬币文本")]
	public Text coinText;
	[Header("提示文本")]
	public Text tipText;
	[Header("商品售空图片")]
	public Sprite sellEmptyImg;
	[Header("切换商品消耗金币数量")]
	public int costCoinNum;
	[Header("商品数据")]
	public ProductConfig data;

	[Space]
	public Text productDes;

	public Text productPrice;

	public Text productCoin;

	public Image productImg;

	[Space]
	public Button buyBtn;

	public Button changeBtn;

	public Text changeText;

	public GameObject coinObj;

	[Space]
	public ItemProduct currentProduct;

	/// <summary>
	/// Rotation order of the products on offer; the head moves to the back each time a product is
	/// shown.
	/// </summary>
	private List<ItemProduct> itemProductsList;

	private const string selfTag = "超值礼包";

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		buyBtn.onClick.AddListener(BuyCurrentGift_onClick);
		changeBtn.onClick.AddListener(ChangeGift_onClick);
		// Set once in Awake, so a later change to costCoinNum is not shown on the button.
		changeText.text = "-" + costCoinNum.ToString();
	}

	private void Start()
	{
		// The list must be built before RefreshGift, which reads from it.
		InitProductList();
		RefreshGift();
	}

	/// <summary>
	/// Called after a purchase completes, with the bought product id. A null id grants nothing but
	/// still consumes a purchase and removes the current product.
	/// </summary>
	public void BuySuccessCallback(string productId)
	{
		Debug.Log("超值礼包BuySuccessCallback");
		if (productId != null)
		{
			// Maps ids to switch cases. An unknown id matches nothing, so no reward or event is
			// sent, but the purchase count is still reduced below.
			Dictionary<string, int> productIndices = new Dictionary<string, int>(8);
			productIndices.Add("svCoin1200", 0);
			productIndices.Add("svCoin0800", 1);
			productIndices.Add("svCoin0400", 2);
			productIndices.Add("svBulb_0", 3);
			productIndices.Add("svBurden_0", 4);
			productIndices.Add("svPlazma_0", 5);
			productIndices.Add("svSirius_0", 6);
			productIndices.Add("svSpeedy_0", 7);
			int productIndex;
			if (productIndices.TryGetValue(productId, out productIndex))
			{
				switch (productIndex)
				{
				case 8:
                    break;
				case 0:
					SaveManager.Instance.AddCoinsOutsideOfStage(1200);
					Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_sv_svCoin1200.ToString(), "购买超值金币大礼包的人数", "无");
					break;
				case 1:
					SaveManager.Instance.AddCoinsOutsideOfStage(800);
					Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_sv_svCoin0800.ToString(), "购买超值金币中礼包的人数", "无");
					break;
				case 2:
					SaveManager.Instance.AddCoinsOutsideOfStage(400);
					Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_sv_svCoin0400.ToString(), "购买超值金币小礼包的人数", "无");
					break;
				case 3:
					SaveManager.Instance.AddOwnedCharacter(CharacterId.Bulb);
					Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_sv_svBulb_0.ToString(), "购买超值皮肤灯泡的人数", "无");
					break;
				case 4:
					SaveManager.Instance.AddOwnedCharacter(CharacterId.Burden);
					Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_sv_svBurden_0.ToString(), "购买超值皮肤伯登的人数", "无");
					break;
				case 5:
					SaveManager.Instance.AddOwnedCharacter(CharacterId.Plazma);
					Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_sv_svPlazma_0.ToString(), "购买超值皮肤等离子的人数", "无");
					break;
				case 6:
					SaveManager.Instance.AddOwnedCharacter(CharacterId.Sirius);
					Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_sv_svSirius_0.ToString(), "购买超值皮肤天狼星的人数", "无");
					break;
				case 7:
					SaveManager.Instance.AddOwnedCharacter(CharacterId.Speedy);
					Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_sv_svSpeedy_0.ToString(), "购买超值皮肤高速小子的人数", "无");
					break;
				}
			}
		}
		// For example, 3 purchases left becomes 2; at 1 it becomes 0, and the RefreshGift call
		// below then shows the sold-out state.
		int buyTimesLeft = SaveManager.Instance.DailyChallengeSave_Get_buyGiftPack();
		buyTimesLeft--;
		SaveManager.Instance.DailyChallengeSave_Set_buyGiftPack(buyTimesLeft);
		RefreshCoins();
		// Removes the bought product so the rotation does not offer it again.
		itemProductsList.Remove(currentProduct);
		MenuController.Instance.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Message, "恭喜您！购买成功", 1, new Color[] {Color.green}, new string[] {"好"}, delegate(int button)
		{
			if (button == 0)
			{
				MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
			}
		});
		RefreshGift();
	}

	private void RefreshGift()
	{
		Debug.Log("超值礼包 :  RefreshGift");
		if (SaveManager.Instance.DailyChallengeSave_Get_buyGiftPack() <= 0)
		{
			PackEmptyShow();
			return;
		}
		ItemProduct itemProductFromList = GetItemProductFromList();
		SwichGiftContent(itemProductFromList);
	}

	/// <summary>
	/// Rotates rather than removes. With products A, B, C it returns A and leaves B, C, A, so
	/// successive calls cycle through every product.
	/// </summary>
	private ItemProduct GetItemProductFromList()
	{
		Queue<ItemProduct> queue = new Queue<ItemProduct>(this.itemProductsList);
		ItemProduct itemProduct = queue.Dequeue();
		queue.Enqueue(itemProduct);
		this.itemProductsList = new List<ItemProduct>(queue);
		return itemProduct;
	}

	private void SwichGiftContent(ItemProduct itemProduct)
	{
		currentProduct = itemProduct;
		// A productCoin of -1 marks a product without a coin bonus, so the coin line is hidden.
		if (itemProduct.productCoin == -1)
		{
			coinObj.SetActive(false);
		}
		else
		{
			coinObj.SetActive(true);
			productCoin.text = "+" + itemProduct.productCoin.ToString();
		}
		productDes.text = itemProduct.productDes;
		productPrice.text = itemProduct.productPrice.ToString() + "元";
		productImg.sprite = itemProduct.productSprite;
	}

	private void BuyCurrentGift_onClick()
	{
		Debug.Log("超值礼包 :  购买礼物");
		// Null after PackEmptyShow, so tapping buy on the sold-out panel has no effect.
		if (currentProduct != null)
		{
			Debug.Log("超值礼包" + currentProduct.productId + currentProduct.productCoin + currentProduct.productPrice + currentProduct.productDes);
			Plugin_Miririo.Instance.Buy(currentProduct.productId);
		}
	}

	private void ChangeGift_onClick()
	{
		Debug.Log("超值礼包 :  改变礼物");
		// The event is sent on every tap, even when the switch is then refused.
		Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_sv_changeProduct.ToString(), "切换超值商品的人数", "无");
		if (SaveManager.Instance.DailyChallengeSave_Get_buyGiftPack() >= 1)
		{
			// Coins are checked before deducting. For example, with costCoinNum 50, a total of 49
			// shows the not-enough-coins popup and changes nothing.
			if (SaveManager.Instance.GetTotalCollectedCoins() >= costCoinNum)
			{
				SaveManager.Instance.ReduceCoins(costCoinNum);
				RefreshCoins();
				// RefreshGift advances to the next product in the rotation.
				RefreshGift();
				return;
			}
			MenuController.Instance.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Message, "很抱歉，您的金币不足！", 1, new Color[] {Color.green}, new string[] {"好"}, delegate(int button)
			{
				if (button == 0)
				{
					MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
				}
			});
			return;
		}
		else
		{
			MenuController.Instance.MenuSystem.ShowPopupMessage(MessagePopup.IconType.Message, "今日超值商店卖完了！", 1, new Color[] {Color.green}, new string[] {"好"}, delegate(int button)
			{
				if (button == 0)
				{
					MenuController.Instance.MenuSystem.popupLayer.CloseCurrent();
				}
			});
			return;
		}
	}

	private void PackEmptyShow()
	{
		productDes.text = "售空，明天再来哦!";
		productPrice.text = "0元";
		coinObj.SetActive(false);
		productImg.sprite = sellEmptyImg;
		currentProduct = null;
	}

	/// <summary>
	/// Removes character products the player already owns, so only unowned skins and the coin packs
	/// are offered. itemProductsList is the config's own list object, so these removals change
	/// data.productList too. Owned items are gathered first and removed after the loop, because
	/// removing during a foreach over the same list throws.
	/// </summary>
	private void InitProductList()
	{
		itemProductsList = data.productList;
		List<ItemProduct> ownedSkins = new List<ItemProduct>();
		foreach (ItemProduct item in itemProductsList)
		{
			if (item.productId == "svBulb_0" && SaveManager.Instance.HasOwnedCharacter(CharacterId.Bulb))
			{
				ownedSkins.Add(item);
			}
			if (item.productId == "svBurden_0" && SaveManager.Instance.HasOwnedCharacter(CharacterId.Burden))
			{
				ownedSkins.Add(item);
			}
			if (item.productId == "svPlazma_0" && SaveManager.Instance.HasOwnedCharacter(CharacterId.Plazma))
			{
				ownedSkins.Add(item);
			}
			if (item.productId == "svSirius_0" && SaveManager.Instance.HasOwnedCharacter(CharacterId.Sirius))
			{
				ownedSkins.Add(item);
			}
			if (item.productId == "svSpeedy_0" && SaveManager.Instance.HasOwnedCharacter(CharacterId.Speedy))
			{
				ownedSkins.Add(item);
			}
		}
		if (ownedSkins.Count > 0)
		{
			foreach (ItemProduct ownedSkin in ownedSkins)
			{
				itemProductsList.Remove(ownedSkin);
			}
		}
		Debug.Log("超值礼包InitProductList Finished.");
	}

	public override void OnOpened(Hashtable data)
	{
		base.OnOpened(data);
		RefreshCoins();
		Plugin_Miririo.Instance.TriggerManDian(Statistics.giu_sv_enter.ToString(), "进入超值商店的人数", "无");
	}

	public override void OnWillClose()
	{
		base.OnWillClose();
	}

	public override void RefreshCoins()
	{
		base.RefreshCoins();
		// Shows the saved coin total after the base refresh.
		coinText.text = SaveManager.Instance.GetTotalCollectedCoins().ToString();
	}
}
