using UnityEngine;

namespace TypeExtension
{
	public static class SafeActivationExtension
	{
		/// <summary>
		/// SetActive that does nothing on a missing object or when the state already holds.
		/// </summary>
		public static void SetActiveSafe(this GameObject gameObject, bool value)
		{
			if (gameObject != null && gameObject.activeSelf != value)
				gameObject.SetActive(value);
		}
	}
}
