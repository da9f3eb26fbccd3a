/*
 * Fetches bundle files over HTTP into a local cache folder and loads them from there.
 * DownloadManifest must run first, because it fills the static Dependencies map that
 * DownloadAndLoadAssetBundle walks to request each bundle's dependencies. All coroutines share the
 * inProgress set, which IsDownloading reads, and the errors map, which records a failed download
 * or load by bundle name.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads bundles from AssetBundleSettings.AssetBundleURL into a cache folder, each with its
/// dependencies, and loads them into AssetBundleManager when asked. The manifest, downloaded first,
/// names the dependencies.
/// </summary>
public class AssetBundleDownloader : MonoSingleton<AssetBundleDownloader>
{
	/// <summary>
	/// Maps a bundle name to every bundle it needs, direct or indirect, as GetAllDependencies
	/// returns them; it stays empty until a manifest is read.
	/// </summary>
	public static readonly Dictionary<string, string[]> Dependencies = new Dictionary<string, string[]>();

	private readonly Dictionary<string, string> errors = new Dictionary<string, string>();
	/// <summary>
	/// A name is added when requested and removed when its coroutine ends; while present, repeat
	/// requests are ignored.
	/// </summary>
	private readonly HashSet<string> inProgress = new HashSet<string>();

	private static string CacheFolder
	{
		get { return Path.Combine(Application.persistentDataPath, "AssetBundles"); }
	}

	private static string GetBundleURL(string assetBundleName)
	{
		return AssetBundleSettings.AssetBundleURL + AssetBundleManager.GetCurrentPlatformFolderName() + "/" + assetBundleName + AssetBundleSettings.AssetBundleFileExtension;
	}

	private static string GetCachePath(string assetBundleName)
	{
		return Path.Combine(CacheFolder, assetBundleName);
	}

	public bool IsDownloading
	{
		get { return inProgress.Count > 0; }
	}

	public bool HasErrorForBundle(string assetBundleName, out string error)
	{
		return errors.TryGetValue(assetBundleName, out error);
	}

	public Coroutine DownloadManifest()
	{
		return StartCoroutine(DownloadManifest_IE());
	}

	private IEnumerator DownloadManifest_IE()
	{
		// The manifest bundle carries the platform folder's name, so for a folder F its URL ends
		// in F/F plus the file extension.
		string manifestBundleName = AssetBundleManager.GetCurrentPlatformFolderName();
		yield return Download(manifestBundleName);
		AssetBundle bundle = errors.ContainsKey(manifestBundleName) ? null : AssetBundle.LoadFromFile(GetCachePath(manifestBundleName));
		AssetBundleManifest manifest = bundle == null ? null : bundle.LoadAsset<AssetBundleManifest>(AssetBundleSettings.bundleManifestName);
		if (manifest == null)
		{
			Debug.LogError("No asset bundle manifest in " + manifestBundleName);
			yield break;
		}
		// Unload(false) frees the bundle file but keeps the manifest object already loaded from it
		// usable.
		bundle.Unload(false);
		Dependencies.Clear();
		foreach (string assetBundleName in manifest.GetAllAssetBundles())
		{
			Dependencies[assetBundleName] = manifest.GetAllDependencies(assetBundleName);
		}
		// Bundles are not encrypted here, so one manifest serves as both.
		AssetBundleManager.SetAssetManifest(manifest, manifest);
	}

	public void DownloadAndLoadAssetBundle(string assetBundleName, bool load)
	{
		// A bundle already on its way is not asked for twice; this also ends dependency cycles.
		if (!inProgress.Add(assetBundleName))
		{
			return;
		}
		// A retry clears the old error, so callers see only the outcome of this attempt.
		errors.Remove(assetBundleName);
		string[] dependencies;
		if (Dependencies.TryGetValue(assetBundleName, out dependencies))
		{
			string error;
			foreach (string dependency in dependencies)
			{
				// Unloaded dependencies are requested with the same load flag; each runs its own
				// coroutine, so this bundle does not wait for them.
				if (!AssetBundleManager.IsAssetBundleLoaded(dependency, out error, false))
				{
					DownloadAndLoadAssetBundle(dependency, load);
				}
			}
		}
		StartCoroutine(DownloadAndLoad_IE(assetBundleName, load));
	}

	private IEnumerator DownloadAndLoad_IE(string assetBundleName, bool load)
	{
		string path = GetCachePath(assetBundleName);
		// A cached file is reused as it is, with no check against the server.
		if (!File.Exists(path))
		{
			yield return Download(assetBundleName);
		}
		if (load && !errors.ContainsKey(assetBundleName))
		{
			AssetBundle bundle = AssetBundle.LoadFromFile(path);
			if (bundle == null)
			{
				errors[assetBundleName] = "Could not load " + path;
			}
			else
			{
				AssetBundleManager.AddAssetBundle(bundle);
			}
		}
		// Reached after failures too, so IsDownloading still turns false.
		inProgress.Remove(assetBundleName);
	}

	private IEnumerator Download(string assetBundleName)
	{
		WWW www = new WWW(GetBundleURL(assetBundleName));
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			errors[assetBundleName] = www.error;
			Debug.LogError("Failed to download asset bundle " + assetBundleName + " : " + www.error);
			yield break;
		}
		Directory.CreateDirectory(CacheFolder);
		File.WriteAllBytes(GetCachePath(assetBundleName), www.bytes);
	}
}
