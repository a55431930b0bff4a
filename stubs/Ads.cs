// Stand-in for the ad services: there is no ad network, so each call writes what would be shown.
using System;
using UnityEngine;

public class RewardedAds
{
	public enum AdsCase
	{
		UnlockItem
	}

	public static RewardedAds Instance { get; } = new RewardedAds();

	// Calls onRewarded as a watched ad would.
	public void ShowPopup(AdsCase adsCase, Action onRewarded)
	{
		Debug.Log("ads: rewarded ad for " + adsCase + " watched");
		onRewarded();
	}
}

public class AdmobController
{
	public static AdmobController Instance { get; } = new AdmobController();

	public void SceneLoading() => Debug.Log("ads: interstitial on scene loading");
}
