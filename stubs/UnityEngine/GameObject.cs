// Stand-in for Unity's GameObject: a node of the Transform tree holding components, active or not.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_DontDestroyOnLoad;
		internal bool m_IsPrefabAsset;
		internal int m_SceneHandle;
		[SerializeField] private bool m_Active = true;
		private Transform m_Transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, new Type[0])
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_SceneHandle = SceneManagement.SceneManager.ActiveSceneHandle;
			m_Transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(m_Transform);
			EngineLoop.RootObjects.Add(this);
			foreach (Type type in components) {
				if (!typeof(Transform).IsAssignableFrom(type)) {
					AddComponent(type);
				}
			}
		}

		internal static GameObject CreateBare(string name, bool rect)
		{
			return new GameObject(name, rect ? new[] { typeof(RectTransform) } : new Type[0]);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>
		/// Any string is stored and compared here; Unity rejects or reports a tag that is not
		/// defined in its tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public bool CompareTag(string value)
		{
			return tag == value;
		}

		public bool activeSelf
		{
			get { return m_Active; }
		}

		public bool activeInHierarchy
		{
			get {
				if (m_Destroyed || !m_Active) {
					return false;
				}
				Transform parent = m_Transform.parent;
				return parent == null ? !m_IsPrefabAsset : parent.gameObject.activeInHierarchy;
			}
		}

		public SceneManagement.Scene scene
		{
			get { return SceneManagement.SceneManager.SceneForHandle(transform.root.gameObject.m_DontDestroyOnLoad ? -1 : transform.root.gameObject.m_SceneHandle); }
		}

		public void SetActive(bool value)
		{
			if (m_Active == value) {
				return;
			}
			bool wasActive = activeInHierarchy;
			m_Active = value;
			EngineLoop.HierarchyChanged(this, wasActive);
		}

		internal void Attach(Component component)
		{
			component.m_GameObject = this;
			m_Components.Add(component);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 }) {
					if (required != null && GetComponent(required) == null) {
						AddComponent(required);
					}
				}
			}
			if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform)) {
				RectTransform rect = new RectTransform();
				m_Transform.MoveTo(rect);
				m_Components.Remove(m_Transform);
				m_Transform.m_Destroyed = true;
				m_Components.Insert(0, rect);
				rect.m_GameObject = this;
				m_Transform = rect;
				return rect;
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			Attach(component);
			EngineLoop.ComponentAdded(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) {
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			return m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) {
				return;
			}
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.m_Children) {
				Collect(child.gameObject, includeInactive, found);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T>();
				if (found != null) {
					return found;
				}
			}
			return default(T);
		}

		public static GameObject Find(string name)
		{
			return SceneObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		// Every live object in the loaded scenes, roots and children, prefab assets left out.
		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject root in EngineLoop.RootObjects.ToArray()) {
				if (root.m_Destroyed || root.m_IsPrefabAsset) {
					continue;
				}
				foreach (GameObject go in root.transform.Descendants()) {
					yield return go;
				}
			}
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed) {
				return;
			}
			bool wasActive = activeInHierarchy;
			foreach (Transform child in m_Transform.m_Children.ToArray()) {
				child.gameObject.DestroyNow();
			}
			foreach (Component c in m_Components.ToArray()) {
				EngineLoop.ComponentDestroyed(c, wasActive);
			}
			m_Transform.SetParent(null, false);
			EngineLoop.RootObjects.Remove(this);
			base.DestroyNow();
		}
	}
}
