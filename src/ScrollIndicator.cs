/*
 * Builds page dots from this object's children and refills them whenever the linked ScrollRect
 * moves horizontally.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ScrollIndicator : MonoBehaviour
{
	public ScrollRect scrollRect;
	private ScrollDot[] dots;

	void Start()
	{
		dots = transform.Cast<Transform>().Select(tr => tr.GetComponent<ScrollDot>()).ToArray();
		UpdateDots();
		scrollRect.onValueChanged.AddListener(_ => UpdateDots());
	}

	private void UpdateDots()
	{
		// Maps scroll to a dot position: with 5 dots at x = 0.625, pos is 2.5, so dots 2 and 3 are
		// each half filled.
		float pos = (dots.Length - 1) * Mathf.Clamp01(scrollRect.normalizedPosition.x);

		for (int i = 0; i < dots.Length; i++)
			dots[i].FillByDistance(pos - i);
	}
}
