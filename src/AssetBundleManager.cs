/*
 * Keeps a static registry of loaded AssetBundles keyed by bundle name, plus the two manifests
 * whose presence makes IsReady true. LoadAssetBundle and DownloadAssetBundle hand any bundle that
 * is not yet registered to AssetBundleDownloader, and bundles enter the registry through
 * AddAssetBundle. IsAssetBundleLoaded can walk the downloader's dependency table recursively. The
 * asset getters only load from a bundle that is registered, has its dependencies loaded and
 * contains the asset name. Each unload path calls Unload(true) on a bundle before removing its
 * entry.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AssetBundleManager {
    public const string PlatformFolderName_Android = "android";
    public const string PlatformFolderName_iOS = "ios";


    public class AssetBundleContainer {
		public AssetBundle Bundle;
	}

    public static AssetBundleManifest Manifest { get; private set; }
    public static AssetBundleManifest ManifestUncrypted { get; private set; }

    /// <summary>
    /// Both platform helpers return the Android values unconditionally.
    /// </summary>
    public static RuntimePlatform GetCurrentPlatform() {
        return RuntimePlatform.Android;
    }

    public static string GetCurrentPlatformFolderName() {
        return PlatformFolderName_Android.ToLower();
    }

    /// <summary>
    /// Both manifests must have been set through SetAssetManifest; ClearManifests or Reset makes
    /// this false again.
    /// </summary>
    public static bool IsReady { get { return Manifest !=null && ManifestUncrypted != null; } }
    
    public static void SetAssetManifest(AssetBundleManifest manifest, AssetBundleManifest manifestUncrypted) {
        Manifest = manifest;
        ManifestUncrypted = manifestUncrypted;
    }

    public static void ClearManifests()
    {
        Manifest = null;
        ManifestUncrypted = null;
    }

    /// <summary>
    /// Bundles are unloaded first, then the manifests are dropped.
    /// </summary>
    public static void Reset()
    {
        UnloadAllAssetBundles();
        ClearManifests();
    }

    /// <summary>
    /// Returns a new array, so later adds or removes in the registry do not change it.
    /// </summary>
    public static AssetBundleContainer[] GetAllLoadedBundleContainers()
    {
        AssetBundleContainer[] containers = new AssetBundleContainer[AssetBundles.Count];
        AssetBundles.Values.CopyTo(containers, 0);

        return containers;
    }

    /// <summary>
    /// One container per AssetBundle.name; every lookup below uses that name as the key.
    /// </summary>
    static Dictionary<string, AssetBundleContainer> AssetBundles = new Dictionary<string, AssetBundleContainer>();

    /// <summary>
    /// A duplicate name logs an error and keeps the existing entry; the new bundle is neither
    /// registered nor unloaded here.
    /// </summary>
    public static void AddAssetBundle(AssetBundle bundle)
    {
        if(AssetBundles.ContainsKey(bundle.name)) {
            Debug.LogError("Trying to add an already loaded bundle with name : " + bundle.name);
            return;
        }

        AssetBundleContainer container = new AssetBundleContainer();

        container.Bundle = bundle;

        AssetBundles.Add(bundle.name, container);
    }

    /// <summary>
    /// Only the bundle itself is checked (no dependencies), so a registered bundle with missing
    /// dependencies is not requested again. needToBeLoaded is forwarded to the downloader
    /// unchanged.
    /// </summary>
    static void LoadOrDownloadAssetBundle(string assetBundleName, bool needToBeLoaded)
    {
        string error = string.Empty;

        if(IsAssetBundleLoaded(assetBundleName, out error, false)) {
            return;
        }

        AssetBundleDownloader.GetInstance.DownloadAndLoadAssetBundle(assetBundleName, needToBeLoaded);
    }

    public static void DownloadAssetBundle(string assetBundleName) {
        LoadOrDownloadAssetBundle(assetBundleName, false);
    }

    public static void LoadAssetBundle(string assetBundleName)
    {
        LoadOrDownloadAssetBundle(assetBundleName, true);
    }

    public static void UnloadAssetBundle(string assetBundleName)
    {
        if(AssetBundles.ContainsKey(assetBundleName))
        {
            // Unload(true) also unloads objects already loaded from the bundle.
            AssetBundles[assetBundleName].Bundle.Unload(true);
            AssetBundles.Remove(assetBundleName);
        }
    }

    public static void UnloadAllAssetBundles()
    {
        // Entries are only read inside the loop; the dictionary is cleared after enumeration ends.
        foreach (var key in AssetBundles.Keys)
        {
            AssetBundles[key].Bundle.Unload(true);
        }

        AssetBundles.Clear();
    }

    public static void UnloadNonStaticBundles()
    {
        // Names are collected first, because removing entries while enumerating Keys would throw
        // InvalidOperationException.
        List<string> bundleNamesToDelete = new List<string>();

        foreach (string bundleName in AssetBundles.Keys)
        {
            if (!AssetBundleBatchDownloader.IsStaticBundle(bundleName))
            {
                AssetBundles[bundleName].Bundle.Unload(true);
                bundleNamesToDelete.Add(bundleName);
            }
        }

        for (int i = 0; i < bundleNamesToDelete.Count; i++)
        {
            AssetBundles.Remove(bundleNamesToDelete[i]);
        }
    }
    
    public static bool IsAssetBundleLoaded(string assetBundleName, out string error, bool checkDependencies)
    {
         List<string> parentBundles = new  List<string>();

        return IsAssetBundleLoaded(assetBundleName, out error, checkDependencies, ref parentBundles);
    }

    /// <summary>
    /// parentBundles collects every bundle already visited, so shared or cyclic dependencies are
    /// checked once. Example: A depends on B and C, and B depends on C. Visiting A gives [A], B
    /// gives [A,B], and C via B gives [A,B,C]. A's own C is then skipped.
    /// </summary>
    private static bool IsAssetBundleLoaded(string assetBundleName, out string error, bool checkDependencies, ref List<string> parentBundles)
    {
        error = string.Empty;

		bool isLoaded = AssetBundles.ContainsKey(assetBundleName);

		if (isLoaded) {

            parentBundles.Add(assetBundleName);

            if(checkDependencies) {
                string[] assetBundleDependencies = null;

                bool hasDependencies = AssetBundleDownloader.Dependencies.TryGetValue(assetBundleName, out assetBundleDependencies);

                if (hasDependencies)
                {

                    for (int i = 0; i < assetBundleDependencies.Length; i++)
                    {
                        if (parentBundles.Contains(assetBundleDependencies[i]))
                        {
                            continue;
                        }

                        // The first missing dependency stops the walk, and its error from the
                        // downloader becomes the caller's error.
                        bool isLoadedDependency = IsAssetBundleLoaded(assetBundleDependencies[i], out error, true, ref parentBundles);

                        if (!isLoadedDependency)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
		}

        // For an unregistered bundle, error is whatever the downloader reports for it.
        AssetBundleDownloader.GetInstance.HasErrorForBundle(assetBundleName, out error);

		return false;
	}

    /// <summary>
    /// False for a null or empty name, a bundle or dependency that is not loaded, or an asset name
    /// absent from the bundle; both getters then return null.
    /// </summary>
    private static bool CanLoadFromBundle(string assetBundleName, string assetName)
    {
        if (string.IsNullOrEmpty(assetName) || string.IsNullOrEmpty(assetBundleName))
        {
            return false;
        }

        string error = string.Empty;

        if (!IsAssetBundleLoaded(assetBundleName, out error, true))
        {
            return false;
        }

        if(!AssetBundles[assetBundleName].Bundle.Contains(assetName)) {
            return false;
        }

        return true;
    }

    public static AssetBundleRequest GetAssetFromBundleAsync<T>(string assetBundleName, string assetName)
    {
        if(!CanLoadFromBundle(assetBundleName, assetName)) {
            return null;
        }

        // CanLoadFromBundle has already confirmed this key exists.
        return AssetBundles[assetBundleName].Bundle.LoadAssetAsync<T>(assetName);
    }

    public static T GetAssetFromBundle<T>(string assetBundleName, string assetName) where T : Object
    {
        if (!CanLoadFromBundle(assetBundleName, assetName))
        {
            return null;
        }

        return AssetBundles[assetBundleName].Bundle.LoadAsset<T>(assetName);
    }
}
