/*
 * Drops copies of addition prefabs into the glass and turns what happens to them into sounds, a
 * running count and coin rewards. MakeAddition looks up the prefab by index, copies it under
 * dropPoint, and gives the copy tests for the three glass colliders plus callbacks. A confirmed
 * addition raises the count shared by every copy, and pouring out a confirmed one lowers it again.
 */
using System;
using System.Linq;
using UnityEngine;

public class AdditionManager : MonoBehaviour
{
	[Serializable]
	public class AdditionFloater
	{
		public int index;
		public Floater prefab;
	}

	public AdditionFloater[] floaters;
	public Transform dropPoint;

	[Header("Glass")]
	public Collider2D glassCollider;
	public Collider2D insideCollider;
	public Collider2D outsideCollider;

	[Header("Dry glass contact")]
	public AudioComponent glassSound;
	public float soundSpeedThreshold;

	private int additionsCount;

	public void MakeAddition(int index)
	{
		AdditionFloater addition = floaters.FirstOrDefault(f => f.index == index);
		if (addition == null) return;

		var floater = Instantiate(addition.prefab, dropPoint);
		floater.gameObject.SetActive(true);
		floater.isGlassCollider = c => c == glassCollider;
		floater.isInsideCollider = c => c == insideCollider;
		floater.isOutsideCollider = c => c == outsideCollider;
		// Floater passes the squared speed.
		floater.onDryGlassContact = sqrSpeed =>
		{
			// With a threshold of 2, a squared speed of 4 or more, that is a speed of 2 and up,
			// plays the clink.
			if (sqrSpeed >= soundSpeedThreshold * soundSpeedThreshold) glassSound.Execute();
		};
		floater.onConfirmed = () =>
		{
			additionsCount++;
			// Coins are paid only when the running count equals a listed number exactly, and the
			// first matching entry wins.
			GameBalance.RewardData reward = GameBalance.Instance.rewards.FirstOrDefault(r => r.additions == additionsCount);
			if (reward != null) MoneyManager.Instance.RegisterChange(reward.reward);
		};
		floater.onPoured = confirmed =>
		{
			if (confirmed) additionsCount--;
		};
	}
}
