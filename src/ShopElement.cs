/*
 * One shop tile showing an item sprite, price and lock. It forwards clicks to an owner-supplied
 * callback. Its button's interactability comes from an optional condition that is evaluated every
 * frame; without one, the button is always interactable. Unlocking fades the price group out, then
 * hides the price and lock.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ShopElement : MonoBehaviour
{
	public int index;
	[Header("UI")]
	public Image itemImage;
	public GameObject lockObject;
	public GameObject groupPrice;
    public Text price;

	public Action<ShopElement> onClickAction;
	public Func<int, bool> isInteractable;

	private Button thisButton;

	public void SetOwned(bool flag)
	{
		groupPrice.SetActive(!flag);
		lockObject.SetActive(!flag);
	}

	public void AnimateUnlock()
	{
		Graphic[] graphics = groupPrice.GetComponentsInChildren<Graphic>();
		Sequence sequence = DOTween.Sequence();
		foreach (Graphic graphic in graphics)
			sequence.Insert(0, graphic.DOFade(0, 0.25f));
		// The callback runs after all 0.25 s fades, which start together at time 0.
		sequence.AppendCallback(() => SetOwned(true));
	}

	public void DisplayPrice(int balancePrice)
	{
		// Zero or negative prices hide the price text.
		price.gameObject.SetActive(balancePrice > 0);
		if (balancePrice > 0) price.text = balancePrice.ToString();
	}

	public void OnClick()
	{
		if (onClickAction == null) return;
		onClickAction(this);
	}

	void Start()
	{
		thisButton = GetComponent<Button>();
		thisButton.interactable = isInteractable == null || isInteractable(index);
	}

	void Update()
	{
		thisButton.interactable = isInteractable == null || isInteractable(index);
	}
}
