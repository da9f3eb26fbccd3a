using UnityEngine;

public static class RectTransformExtensions
{
	/// <summary>
	/// Fills the parent: anchors at its corners, no offsets.
	/// </summary>
	public static void Stretch(this RectTransform rectTransform)
	{
		rectTransform.anchorMin = Vector2.zero;
		rectTransform.anchorMax = Vector2.one;
		rectTransform.offsetMin = Vector2.zero;
		rectTransform.offsetMax = Vector2.zero;
		rectTransform.sizeDelta = Vector2.zero;
		rectTransform.anchoredPosition = Vector2.zero;
	}
}
