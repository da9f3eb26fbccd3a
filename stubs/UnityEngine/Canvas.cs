// Stand-in for Unity's Canvas, CanvasGroup and Camera: sorting values, group alpha and interactability, the camera count.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		[SerializeField] private bool m_OverrideSorting;
		[SerializeField] private int m_SortingOrder;
		[SerializeField] private int m_SortingLayerID;

		public bool overrideSorting
		{
			get { return m_OverrideSorting; }
			set { m_OverrideSorting = value; }
		}

		public int sortingOrder
		{
			get { return m_SortingOrder; }
			set { m_SortingOrder = value; }
		}

		public string sortingLayerName
		{
			get { return SortingLayer.IDToName(m_SortingLayerID); }
			set { m_SortingLayerID = SortingLayer.NameToID(value); }
		}
	}

	/// <summary>
	/// Only alpha and interactable are defined here, while Unity's CanvasGroup also has
	/// blocksRaycasts and ignoreParentGroups.
	/// </summary>
	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] private float m_Alpha = 1f;
		[SerializeField] private bool m_Interactable = true;

		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp01(value); }
		}

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}
	}

	public sealed class Camera : Behaviour
	{
		// Enabled cameras on active objects.
		public static int allCamerasCount
		{
			get
			{
				int count = 0;
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera.enabled)
					{
						count++;
					}
				}
				return count;
			}
		}
	}
}
