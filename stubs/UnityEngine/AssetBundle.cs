// Stand-in for Unity's AssetBundle, AssetBundleRequest and AssetBundleManifest: a bundle file lists asset names, one a line, served by Resources;
// a manifest bundle's lines read "bundle: dependency dependency", and its one asset is "AssetBundleManifest".
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class AssetBundleManifest : Object
	{
		internal readonly Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();

		public string[] GetAllAssetBundles()
		{
			return new List<string>(m_Dependencies.Keys).ToArray();
		}

		public string[] GetAllDependencies(string assetBundleName)
		{
			string[] found;
			return m_Dependencies.TryGetValue(assetBundleName, out found) ? (string[])found.Clone() : new string[0];
		}
	}

	public class AssetBundle : Object
	{
		private readonly HashSet<string> assetNames = new HashSet<string>();
		private AssetBundleManifest manifest;

		// Null, as in Unity, when the file is missing or a bundle of that name is still loaded.
		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path))
			{
				Debug.LogError("Unable to open archive file: " + path);
				return null;
			}
			string bundleName = Path.GetFileName(path);
			foreach (Object loaded in AllObjects)
			{
				if (loaded is AssetBundle && !loaded.m_Destroyed && loaded.name == bundleName)
				{
					Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
					return null;
				}
			}
			AssetBundle bundle = new AssetBundle();
			bundle.name = bundleName;
			foreach (string line in File.ReadAllLines(path))
			{
				int colon = line.IndexOf(':');
				if (colon > 0)
				{
					bundle.manifest = bundle.manifest ?? new AssetBundleManifest { name = "AssetBundleManifest" };
					bundle.manifest.m_Dependencies[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
					bundle.assetNames.Add(bundle.manifest.name);
				}
				else if (line.Trim().Length > 0)
				{
					bundle.assetNames.Add(line.Trim());
				}
			}
			return bundle;
		}

		public bool Contains(string name)
		{
			return assetNames.Contains(name);
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)LoadAsset(name, typeof(T));
		}

		public Object LoadAsset(string name, Type type)
		{
			if (manifest != null && name == manifest.name && type.IsAssignableFrom(typeof(AssetBundleManifest)))
			{
				return manifest;
			}
			return Contains(name) ? Resources.Load(name, type) : null;
		}

		// Done at once.
		public AssetBundleRequest LoadAssetAsync<T>(string name)
		{
			return new AssetBundleRequest { asset = LoadAsset(name, typeof(T)) };
		}

		/// <summary>
		/// The argument is ignored in this stub: Unity's Unload(true) also destroys the objects
		/// loaded from the bundle, while this stub only forgets the asset names and destroys the
		/// bundle itself.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			assetNames.Clear();
			DestroyImmediate(this);
		}
	}
}
