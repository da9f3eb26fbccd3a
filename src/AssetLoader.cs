using UnityEngine;

/// <summary>
/// Loads art by its path: from the asset bundles once their manifest is known, otherwise (or when a
/// bundle lacks the asset and fallback is on) from Resources. The bundle of "Textures/CardFrames/x"
/// is "textures_cardframes"; inside it the asset keeps its full path as name.
/// </summary>
public static class AssetLoader
{
	private class ResourceLoadOperation<T> : AssetBundleLoadAssetOperation<T> where T : Object
	{
		private readonly string m_Path;

		public ResourceLoadOperation(string path)
		{
			m_Path = path;
			m_Request = ResourceLoader.LoadAssetAsync<T>(path);
		}

		protected override string AssetName
		{
			get { return m_Path; }
		}

		public override T GetAssetUnsafe()
		{
			return ResourceLoader.LoadAssetFromAsyncOp<T>((ResourceRequest)m_Request);
		}

		public override bool Update()
		{
			return false;
		}
	}

	private static bool UsesAssetBundles
	{
		get { return AssetBundleSettings.UseAssetBundles && AssetBundleManager.IsReady; }
	}

	private static string GetBundleName(string folder)
	{
		return folder.ToLowerInvariant().Replace('/', '_');
	}

	private static string GetBundleNameOfAsset(string path)
	{
		int index = path.LastIndexOf('/');
		return index < 0 ? string.Empty : GetBundleName(path.Substring(0, index));
	}

	public static T LoadAsset<T>(string path) where T : Object
	{
		T asset = null;
		if (UsesAssetBundles)
		{
			asset = AssetBundleManager.GetAssetFromBundle<T>(GetBundleNameOfAsset(path), path);
		}
		if (asset == null && (!UsesAssetBundles || AssetBundleSettings.FallbackOnResources))
		{
			asset = ResourceLoader.LoadAsset<T>(path);
		}
		return asset;
	}

	public static AssetBundleLoadAssetOperation<T> LoadAssetAsync<T>(string path) where T : Object
	{
		string bundleName = GetBundleNameOfAsset(path);
		if (!UsesAssetBundles || (AssetBundleSettings.FallbackOnResources && !AssetBundleDownloader.Dependencies.ContainsKey(bundleName)))
		{
			return new ResourceLoadOperation<T>(path);
		}
		AssetBundleManager.LoadAssetBundle(bundleName);
		return new AssetBundleLoadAssetOperationFull<T>(bundleName, path);
	}

	/// <summary>Null, which a coroutine yields as one frame, when bundles are not in use.</summary>
	public static AssetBundleLoadBundleOperation LoadBundleAsync(string folder)
	{
		return UsesAssetBundles ? new AssetBundleLoadBundleOperation(GetBundleName(folder)) : null;
	}

	public static void Log(string message)
	{
		Debug.Log("AssetLoader: " + message);
	}
}
