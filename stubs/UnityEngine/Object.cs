// Stand-in for Unity's Object: a destroyed object compares equal to null; Destroy, Instantiate and the Find calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private static int nextInstanceID = 1;
		internal static readonly HashSet<Object> AllObjects = new HashSet<Object>();

		private readonly int instanceID;
		internal bool m_Destroyed;
		[SerializeField] private string m_Name = "";

		public Object()
		{
			instanceID = nextInstanceID++;
			AllObjects.Add(this);
		}

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) {
				return false;
			}
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return instanceID;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// Unity destroys at the end of the current frame; outside a frame the stand-in destroys at once.
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) {
				return;
			}
			EngineLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj)) {
				obj.DestroyNow();
			}
		}

		internal virtual void DestroyNow()
		{
			m_Destroyed = true;
			AllObjects.Remove(this);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) {
				// Marks the root above the given object, whereas Unity only accepts root objects
				// and logs a warning for others.
				go.transform.root.gameObject.m_DontDestroyOnLoad = true;
			}
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original, null, false);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent, false);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Instantiate((Object)original, parent, worldPositionStays);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = Instantiate(original);
			Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
			if (t != null) {
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			return Instantiate(original, null, false);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate<Object>(original, position, rotation);
		}

		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
		{
			if (IsNull(original)) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			Component component = original as Component;
			if (go == null && component == null) {
				return Cloner.CloneAsset(original);
			}
			GameObject source = go ?? component.gameObject;
			Dictionary<Object, Object> map = Cloner.CloneTree(source, parent, worldPositionStays);
			return map[original];
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.SceneObjects()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				if (type.IsInstanceOfType(go)) {
					found.Add(go);
				}
				foreach (Component c in go.m_Components) {
					if (type.IsInstanceOfType(c) && !c.m_Destroyed) {
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}
	}
}
