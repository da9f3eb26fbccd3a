using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads the bundles' manifest, then every bundle it names. Static bundles (named with
/// StaticBundlePrefix) hold what every scene uses: they are loaded at once and stay loaded when the
/// others are unloaded; the others are only downloaded, to be loaded when an asset of theirs is asked for.
/// </summary>
public static class AssetBundleBatchDownloader
{
	public const string StaticBundlePrefix = "static_";

	public static bool IsStaticBundle(string assetBundleName)
	{
		return assetBundleName.StartsWith(StaticBundlePrefix);
	}

	public static IEnumerator DownloadAll_IE()
	{
		AssetBundleDownloader downloader = AssetBundleDownloader.GetInstance;
		yield return downloader.DownloadManifest();
		List<string> assetBundleNames = new List<string>(AssetBundleDownloader.Dependencies.Keys);
		// Static bundles first: a bundle on its way is not asked for twice, so one first asked for
		// as a dependency to download only would not be loaded.
		foreach (string assetBundleName in assetBundleNames)
		{
			if (IsStaticBundle(assetBundleName))
			{
				AssetBundleManager.LoadAssetBundle(assetBundleName);
			}
		}
		foreach (string assetBundleName in assetBundleNames)
		{
			if (!IsStaticBundle(assetBundleName))
			{
				AssetBundleManager.DownloadAssetBundle(assetBundleName);
			}
		}
		while (downloader.IsDownloading)
		{
			yield return null;
		}
	}
}
