/*
 * Page indicator dot whose fill shrinks with distance from the scroll position, filling from the
 * near side.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollDot : MonoBehaviour
{
	public Image fillImage;

	public void FillByDistance(float distance)
	{
		fillImage.fillOrigin = (int)((distance < 0) ? Image.OriginHorizontal.Left : Image.OriginHorizontal.Right);
		// Distance 0 fills fully, 0.5 fills half, and 1 or more leaves it empty.
		fillImage.fillAmount = Mathf.Clamp01(1 - Mathf.Abs(distance));
	}
}
