/*
 * Wires the shop toggle button and starts the additions and stickers groups. Both groups share one
 * confirmation popup and click sound. Clicking an owned item applies it through the matching
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
	[Header("Open/close sequence")]
	public Button openCloseShop;
	public Sprite openSprite, closeSprite;
	public PopupAnimation popupShop;

	[Header("Additions")]
	public ShopGroup additions;
	public AdditionManager additionManager;
	[Header("Stickers")]
	public ShopGroup stickers;
	public StickerManager stickerManager;
	[Header("Common")]
	public PopupYesNo confirmPopup;
	public AudioComponent clickSound;

	bool isOpened;

	void Start()
	{
		openCloseShop.onClick.AddListener(() =>
		{
			if (isOpened)
			{
				popupShop.Hide();
				// The button shows openSprite while the shop is closed and closeSprite while it is
				// open, so it shows what a click will do.
				openCloseShop.image.sprite = openSprite;
			}
			else
			{
				popupShop.Show();
				openCloseShop.image.sprite = closeSprite;
			}
			// The flag flips after the branch, so the branch reads the state before the click.
			isOpened = !isOpened;
		});

		// No interactability condition is passed, so every tile stays clickable.
		additions.Init(GameBalance.Instance.additions, clickSound, confirmPopup, UseAddition);
		stickers.Init(GameBalance.Instance.stickers, clickSound, confirmPopup, UseSticker);
	}

	void UseAddition(int index)
	{
		additionManager.MakeAddition(index);
	}

	void UseSticker(int index)
	{
		stickerManager.ApplySticker(index);
	}
}
