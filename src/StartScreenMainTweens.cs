/*
 * Plays the start screen's entrance. The logo and the two buttons each rise 40 units into place
 * and fade in from transparent. They start intervalBetween apart in one sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StartScreenMainTweens : MonoBehaviour
{
	public RectTransform logo;
	public RectTransform buttonPlay;
	public RectTransform buttonMoreGames;

	public float tweenLength = 0.2f;
	public float intervalBetween = 0.1f;

	void Start()
	{
		Sequence seq = DOTween.Sequence();

		//logo

		seq.Insert(0, logo.DOBlendableLocalMoveBy(Vector3.down * 40, tweenLength).From());
		{
			Graphic[] graphics = logo.GetComponentsInChildren<Graphic>();
			// Each Graphic under the logo fades in on its own, because fading the parent does not
			// affect its children.
			foreach (Graphic graphic in graphics)
				seq.Insert(0, graphic.DOFade(0, tweenLength).From());
		}

		//buttonPlay

		seq.Insert(1 * intervalBetween, buttonPlay.DOBlendableLocalMoveBy(Vector3.down * 40, tweenLength).From());
		{
			Graphic[] graphics = buttonPlay.GetComponentsInChildren<Graphic>();
			foreach (Graphic graphic in graphics)
				seq.Insert(1 * intervalBetween, graphic.DOFade(0, tweenLength).From());
		}

		//buttonMoreGames

		seq.Insert(2 * intervalBetween, buttonMoreGames.DOBlendableLocalMoveBy(Vector3.down * 40, tweenLength).From());
		{
			Graphic[] graphics = buttonMoreGames.GetComponentsInChildren<Graphic>();
			foreach (Graphic graphic in graphics)
				seq.Insert(2 * intervalBetween, graphic.DOFade(0, tweenLength).From());
		}
	}
}
