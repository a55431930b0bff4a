/*
 * Fades a full-screen image to opaque, runs the callback while the screen is covered, then fades
 * back. Its single instance is found on first use and survives scene loads.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class InterScreen : MonoBehaviour
{
	private static InterScreen instance;
	public static InterScreen Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<InterScreen>();
			return instance;
		}
	}

	public float fadeLength = 0.25f;

	void Awake()
	{
		gameObject.DontDestroyOnLoad(true);
	}

	public void Fade(Action onFaded)
	{
		var image = GetComponent<Image>();
		image.DOKill();
		image.DOFade(1, fadeLength).OnComplete(() =>
		{
			onFaded();
			image.DOFade(0, fadeLength);
		});
	}
}
