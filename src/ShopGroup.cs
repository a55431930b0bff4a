/*
 * Fills a shop section by cloning a preset tile for each balance entry. It tracks ownership and
 * handles clicks on the tiles. Ownership is stored in PlayerPrefs under Owned_, the item name and
 * the index, and entries priced 0 always count as owned. Clicking an owned item runs the owner
 * callback. A priced item opens a confirmation when the player can afford it, and entries with a
 * negative price unlock through a rewarded ad. Init must run before any tile is clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ShopGroup
{
	public ShopElement preset;
	public string itemName;

	private GameBalance.GameElementData[] balance;
	private AudioComponent itemClickSound;
	private PopupYesNo confirmPopup;
	private Action<int> onOwnedElementClick;
	Dictionary<int, bool> ownedItems = new Dictionary<int, bool>();
	/// <summary>
	/// Shared by the popup and ad callbacks, so BuyItem acts on the most recently clicked tile.
	/// </summary>
	private ShopElement clickedItem;

	public void Init(GameBalance.GameElementData[] balanceData, AudioComponent clickSound, PopupYesNo confirmBuy, Action<int> ownedElementClick, Func<int, bool> interactableCondition = null)
	{
		balance = balanceData;
		itemClickSound = clickSound;
		confirmPopup = confirmBuy;
		onOwnedElementClick = ownedElementClick;

		foreach (var el in balanceData)
		{
			if (el.price == 0)
			{
				// Dictionary.Add throws on a repeated index, so each entry's index must be unique,
				// and Init cannot run twice on one group.
				ownedItems.Add(el.index, true);
			}
			else
			{
				ownedItems.Add(el.index, PlayerPrefs.GetInt("Owned_" + itemName + "_" + el.index, 0) == 1);
			}

			var newElement = UnityEngine.Object.Instantiate(preset, preset.transform.parent).gameObject;
			newElement.name = itemName + "_" + el.index;
			// Each clone is activated whatever the state of the preset.
			newElement.SetActive(true);
			var script = newElement.GetComponent<ShopElement>();
			{
				script.index = el.index;
				script.itemImage.sprite = el.sprite;
				script.DisplayPrice(el.price);

				script.SetOwned(ownedItems[el.index]);
				script.onClickAction = OnElementClick;
				script.isInteractable = interactableCondition;
			}
		}
	}

	void OnElementClick(ShopElement target)
	{
		clickedItem = target;
		itemClickSound?.Execute();

		if (ownedItems[clickedItem.index])
		{
			onOwnedElementClick?.Invoke(clickedItem.index);
		}
		else
		{
			int price = balance.First(i => i.index == clickedItem.index).price;
			if (price > 0)
			{
				if (MoneyManager.Instance.Currency >= price)
				{
					confirmPopup.Show(price.ToString());
					confirmPopup.DefineOptions(() =>
					{
						BuyItem();
						confirmPopup.Hide();
					}, confirmPopup.Hide);
				}
				else
				{
					MoneyManager.Instance.RequestNotEnoughCoins(price);
				}
			}
			else
			{
				// Only negative prices get here, since price-0 items were marked owned in Init.
				RewardedAds.Instance.ShowPopup(RewardedAds.AdsCase.UnlockItem, BuyItem);
			}
		}
	}

	void BuyItem()
	{
		int price = balance.First(i => i.index == clickedItem.index).price;
		// Coins are deducted only for positive prices; ad unlocks are free.
		if (price > 0) MoneyManager.Instance.RegisterChange(-price);
		ownedItems[clickedItem.index] = true;
		PlayerPrefs.SetInt("Owned_" + itemName + "_" + clickedItem.index, 1);
		clickedItem.AnimateUnlock();
	}
}
