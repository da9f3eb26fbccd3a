using UnityEngine;

public static class GameObjectExtensions
{
	/// <summary>
	/// The object's component of that type, added when it has none.
	/// </summary>
	public static T AddMissingComponent<T>(this GameObject gameObject) where T : Component
	{
		T component = gameObject.GetComponent<T>();
		if (component == null)
			component = gameObject.AddComponent<T>();
		return component;
	}

	/// <summary>
	/// Puts the object and everything under it on the layer.
	/// </summary>
	public static void SetLayerRecursively(this GameObject gameObject, int layer)
	{
		gameObject.layer = layer;
		foreach (Transform child in gameObject.transform)
			child.gameObject.SetLayerRecursively(layer);
	}
}
