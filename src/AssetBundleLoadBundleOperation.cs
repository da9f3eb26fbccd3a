using UnityEngine;

/// <summary>
/// Waits, when yielded, until a bundle and all its dependencies are loaded or one of them failed.
/// </summary>
public class AssetBundleLoadBundleOperation : CustomYieldInstruction
{
	private readonly string m_AssetBundleName;
	private string m_DownloadingError;

	public AssetBundleLoadBundleOperation(string assetBundleName)
	{
		m_AssetBundleName = assetBundleName;
		AssetBundleManager.LoadAssetBundle(assetBundleName);
	}

	public bool IsDone()
	{
		return AssetBundleManager.IsAssetBundleLoaded(m_AssetBundleName, out m_DownloadingError, true) || !string.IsNullOrEmpty(m_DownloadingError);
	}

	public override bool keepWaiting
	{
		get { return !IsDone(); }
	}
}
