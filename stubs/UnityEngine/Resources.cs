// Stand-in for Unity's Resources: returns what the host registered under a path; unregistered art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found;
			if (Registered.TryGetValue(path, out found) && systemTypeInstance.IsInstanceOfType(found)) {
				return found;
			}
			GameObject go = found as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance)) {
				return go.GetComponent(systemTypeInstance);
			}
			return Placeholder(path, systemTypeInstance);
		}

		internal static Object Placeholder(string path, Type type)
		{
			Object blank = null;
			if (type == typeof(Texture) || type == typeof(Texture2D)) {
				blank = new Texture2D(1, 1);
			}
			else if (type == typeof(Sprite)) {
				blank = new Sprite(new Texture2D(1, 1));
			}
			if (blank != null) {
				blank.name = path.Substring(path.LastIndexOf('/') + 1);
				Registered[path] = blank;
			}
			return blank;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string prefix = path.TrimEnd('/') + "/";
			return Registered.Where(pair => pair.Key == path || pair.Key.StartsWith(prefix)).Select(pair => pair.Value).OfType<T>().ToArray();
		}

		/// <summary>
		/// The asset is loaded at once inside this call, whereas Unity loads it over later frames.
		/// </summary>
		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return new ResourceRequest { asset = Load<T>(path) };
		}

		/// <summary>
		/// Frees nothing, unlike Unity, which unloads assets that nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			return Object.AllObjects.OfType<T>().Where(o => !o.m_Destroyed).ToArray();
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return Object.AllObjects.Where(o => !o.m_Destroyed && type.IsInstanceOfType(o)).ToArray();
		}
	}
}
