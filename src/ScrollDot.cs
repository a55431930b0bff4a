using UnityEngine;
using UnityEngine.UI;

public class ScrollDot : MonoBehaviour
{
	public Image fillImage;

	public void FillByDistance(float param)
	{
		fillImage.fillOrigin = (int)((param < 0) ? Image.OriginHorizontal.Left : Image.OriginHorizontal.Right);
		fillImage.fillAmount = Mathf.Clamp01(1 - Mathf.Abs(param));
	}
}
