using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class PopupBackground : PopupAnimation
{
	private Graphic graphic;
	private float alphaOrigin;

	void Awake()
	{
		graphic = GetComponent<Graphic>();
		// The alpha it has in the layout is the one it fades in to.
		alphaOrigin = graphic.color.a;
	}

	public override void Show()
	{
		gameObject.SetActive(true);
		graphic.DOKill();
		graphic.color = graphic.color.WithAlpha(0f);
		graphic.DOFade(alphaOrigin, DURATION).SetEase(SHOW_EASE);
	}

	public override void Hide()
	{
		graphic.DOKill();
		graphic.DOFade(0f, DURATION).SetEase(HIDE_EASE).OnComplete(() => gameObject.SetActive(false));
	}
}
