// Stand-in for Unity's Transform and RectTransform: the object tree with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> m_Children = new List<Transform>();
		private Transform m_Parent;
		[SerializeField] private Vector3 m_LocalPosition = Vector3.zero;
		[SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] private Vector3 m_LocalScale = Vector3.one;

		internal Transform()
		{
		}

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return m_Parent == null ? this : m_Parent.root; }
		}

		public IEnumerator GetEnumerator()
		{
			return m_Children.ToArray().GetEnumerator();
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == m_Parent) {
				return;
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			GameObject go = gameObject;
			bool wasActive = go.activeInHierarchy;
			if (m_Parent != null) {
				m_Parent.m_Children.Remove(this);
			}
			else {
				EngineLoop.RootObjects.Remove(go);
			}
			m_Parent = newParent;
			if (newParent != null) {
				newParent.m_Children.Add(this);
				go.m_IsPrefabAsset = newParent.gameObject.m_IsPrefabAsset;
			}
			else if (!go.m_Destroyed) {
				EngineLoop.RootObjects.Add(go);
			}
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
				m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			if (!go.m_Destroyed) {
				EngineLoop.HierarchyChanged(go, wasActive);
			}
		}

		private static float Divide(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		internal void MoveTo(Transform other)
		{
			other.m_Parent = m_Parent;
			other.m_LocalPosition = m_LocalPosition;
			other.m_LocalRotation = m_LocalRotation;
			other.m_LocalScale = m_LocalScale;
			other.m_Children.AddRange(m_Children);
			foreach (Transform child in m_Children) {
				child.m_Parent = other;
			}
			m_Children.Clear();
			if (m_Parent != null) {
				int index = m_Parent.m_Children.IndexOf(this);
				m_Parent.m_Children[index] = other;
			}
		}

		internal IEnumerable<GameObject> Descendants()
		{
			yield return gameObject;
			foreach (Transform child in m_Children.ToArray()) {
				foreach (GameObject go in child.Descendants()) {
					yield return go;
				}
			}
		}

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		/// <summary>
		/// Multiplies the local scales up the tree, which matches Unity only while no rotated
		/// parent is scaled unevenly; Unity's lossyScale also takes rotation into account.
		/// </summary>
		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 scale = lossyScale;
			return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction != Vector3.zero) {
				rotation = Quaternion.LookRotation(direction);
			}
		}

		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/')) {
				current = current.m_Children.Find(c => c.name == part);
				if (current == null) {
					return null;
				}
			}
			return current;
		}
	}

	public class RectTransform : Transform
	{
		[SerializeField] public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		[SerializeField] public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		[SerializeField] public Vector2 anchoredPosition = Vector2.zero;
		[SerializeField] public Vector2 sizeDelta = new Vector2(100f, 100f);
		[SerializeField] public Vector2 pivot = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// offsetMin and offsetMax are kept apart from anchoredPosition and sizeDelta here, while
		/// in Unity setting either pair changes the other, since both describe the same rectangle.
		/// </summary>
		[SerializeField] public Vector2 offsetMin = Vector2.zero;
		[SerializeField] public Vector2 offsetMax = Vector2.zero;

		internal RectTransform()
		{
		}
	}
}
