/*
 * Changes scene behind a fade transition. MoveToScreen starts an async load held before activation
 * and a fade on InterScreen at the same moment. The coroutine activates the scene only once
 * loading has reached its held point and the fade has reported completion.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenManager : MonoBehaviour
{
	private static ScreenManager instance;
	public static ScreenManager Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<ScreenManager>();
			return instance;
		}
	}

	/// <summary>
	/// With activation held, Unity's load progress stops at 0.9, so this marks the
	/// loaded-but-waiting state.
	/// </summary>
	const float LOADING_COMPLETE = 0.9f;
	AsyncOperation sceneLoading;
	bool fadeComplete;

	public void MoveToScreen(int buildIndex)
	{
		sceneLoading = SceneManager.LoadSceneAsync(buildIndex);
		sceneLoading.allowSceneActivation = false;

		fadeComplete = false;
		StartCoroutine(WaitForLoading());
		InterScreen.Instance.Fade(() => fadeComplete = true);
	}

	IEnumerator WaitForLoading()
	{
		long startTime = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond;
		yield return new WaitUntil(() => sceneLoading.progress == LOADING_COMPLETE);
		long endTime = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond;
		Debug.Log("SCENE: Loading time: " + (endTime - startTime) + " ms.");

		// Whichever of loading and fading finishes last decides when the switch happens.
		yield return new WaitUntil(() => fadeComplete);
		sceneLoading.allowSceneActivation = true;
		AdmobController.Instance.SceneLoading();
	}
}
