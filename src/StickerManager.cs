/*
 * Shows one sticker at a time and fades it in, with the choice saved in PlayerPrefs and restored
 * on Start. Applying the sticker that is already shown switches to index 0. An index with no
 * matching sprite fades the current sticker out instead.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StickerManager : MonoBehaviour
{
	[Serializable]
	public class StickerSpriteFull
	{
		public int index;
		public Sprite sprite;
	}

	public Image stickerImage;

	public StickerSpriteFull[] spritesFull;

	public AudioComponent stickSound;

	private int appliedIndex;

	void Start()
	{
		ApplySticker(PlayerPrefs.GetInt("Applied_Sticker", 0));
	}

	public void ApplySticker(int index)
	{
		// For example, with sticker 2 shown, ApplySticker(2) becomes index 0, and with no entry
		// for 0 the image fades out.
		if (appliedIndex == index) //just toggle applied sticker
			index = 0;

		StickerSpriteFull sticker = spritesFull.FirstOrDefault(s => s.index == index);

		if (sticker != null)
		{
			stickerImage.sprite = sticker.sprite;
			stickSound?.Execute();
			
			// Tweens still running are killed first, so a quick reapply cannot leave an old fade
			// fighting the new one.
			stickerImage.DOKill();
			stickerImage.color = Color.white.WithAlpha(0);
			stickerImage.DOFade(1, 1);
		}
		else if (appliedIndex != 0)
		{
			stickerImage.DOKill();
			stickerImage.DOFade(0, 1);
		}

		appliedIndex = index;
		PlayerPrefs.SetInt("Applied_Sticker", appliedIndex);
	}
}

public static class ColorExtensions
{
	/// <summary>
	/// Returns a copy of the colour with only alpha replaced.
	/// </summary>
	public static Color WithAlpha(this Color col, float value)
	{
		return new Color(col.r, col.g, col.b, value);
	}
}
