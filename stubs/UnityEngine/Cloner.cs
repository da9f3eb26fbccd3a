// Part of the engine stand-in: Instantiate's copy of a GameObject tree. Each component gets its public and
// [SerializeField] fields, as Unity serializes them; references into the copied tree point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private static readonly object Skip = new object();

		internal static Dictionary<Object, Object> CloneTree(GameObject source, Transform parent, bool worldPositionStays)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasCloning = EngineLoop.Cloning;
			EngineLoop.Cloning = true;
			GameObject root;
			try {
				root = CopyObjects(source, map);
				foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map)) {
					if (pair.Key is Component) {
						CopyFields(pair.Key, pair.Value, map);
					}
				}
				root.name = source.name + "(Clone)";
				if (parent != null) {
					root.transform.SetParent(parent, worldPositionStays);
				}
			}
			finally {
				EngineLoop.Cloning = wasCloning;
			}
			EngineLoop.ActivateTree(root);
			return map;
		}

		private static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = GameObject.CreateBare(source.name, source.transform is RectTransform);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActive(source.activeSelf);
			foreach (Component component in source.m_Components) {
				if (component is Transform || component.m_Destroyed) {
					continue;
				}
				Component componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
				copy.Attach(componentCopy);
				map[component] = componentCopy;
			}
			foreach (Transform child in source.transform.m_Children) {
				GameObject childCopy = CopyObjects(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		internal static Object CloneAsset(Object original)
		{
			Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
			typeof(Object).GetConstructor(Type.EmptyTypes).Invoke(copy, null);
			// Every instance field is copied, serialized or not, while Unity's Instantiate carries
			// over only an asset's serialized fields.
			foreach (FieldInfo field in AllFields(original.GetType())) {
				field.SetValue(copy, field.GetValue(original));
			}
			copy.name = original.name + "(Clone)";
			return copy;
		}

		private static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					yield return f;
				}
			}
		}

		private static bool IsSerialized(FieldInfo f)
		{
			// Backing fields of auto-properties are always skipped, even under [field:
			// SerializeField], which Unity does serialize.
			if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(CompilerGeneratedAttribute), false)) {
				return false;
			}
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo field in AllFields(source.GetType())) {
				if (!IsSerialized(field)) {
					continue;
				}
				object value = CloneValue(field.GetValue(source), map);
				if (value != Skip) {
					field.SetValue(target, value);
				}
			}
		}

		/// <summary>
		/// Event fields are left as the new component built them, so their persistent listeners are
		/// lost, while Unity's Instantiate copies those listeners.
		/// </summary>
		private static bool IsEvent(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType) {
				if (t.Namespace == "UnityEngine.Events") {
					return true;
				}
			}
			return false;
		}

		private static object CloneValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null) {
				return null;
			}
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) {
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || value is decimal) {
				return value;
			}
			if (value is Delegate) {
				return Skip;
			}
			Array array = value as Array;
			if (array != null) {
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) {
					object element = CloneValue(array.GetValue(i), map);
					copy.SetValue(element == Skip ? null : element, i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object element in (IList)value) {
					object elementCopy = CloneValue(element, map);
					copy.Add(elementCopy == Skip ? null : elementCopy);
				}
				return copy;
			}
			if (type.IsValueType) {
				return value;
			}
			if (!type.IsSerializable || IsEvent(type) || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) {
				return Skip;
			}
			object clone = Activator.CreateInstance(type, true);
			CopyFields(value, clone, map);
			return clone;
		}
	}
}
