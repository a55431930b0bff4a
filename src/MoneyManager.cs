/*
 * Keeps the coin balance in PlayerPrefs under Currency, 0 when unset, and shows it in a text at
 * Start and after each signed change. For example, from 0, +10 then -3 shows 7. A shortfall opens
 * the popup with the price as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyManager : MonoBehaviour
{
	private static MoneyManager instance;
	public static MoneyManager Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<MoneyManager>();
			return instance;
		}
	}

	public Text coinsText;
	public PopupView notEnoughCoinsPopup;

	public int Currency
	{
		get
		{
			return PlayerPrefs.GetInt("Currency", 0);
		}
	}

	void Start()
	{
		coinsText.text = Currency.ToString();
	}

	public void RegisterChange(int change)
	{
		PlayerPrefs.SetInt("Currency", Currency + change);
		coinsText.text = Currency.ToString();
	}

	public void RequestNotEnoughCoins(int price)
	{
		notEnoughCoinsPopup.Show(price.ToString());
	}
}
