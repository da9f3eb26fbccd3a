using UnityEngine;

public static class CanvasExtensions
{
	/// <summary>
	/// The sorting layers, from back to front.
	/// </summary>
	public enum SortingLayerTypes
	{
		Default,
		Tutorial
	}

	/// <summary>
	/// Makes the canvas sort on its own, at the bottom of the layer.
	/// </summary>
	public static void SetCanvasLayer(this Canvas canvas, SortingLayerTypes layer)
	{
		canvas.overrideSorting = true;
		canvas.sortingLayerName = layer.ToString();
		canvas.sortingOrder = 0;
	}
}
