/*
 * Loads one asset of type T from a named asset bundle through a polled, two-stage process. Update
 * is called repeatedly until the bundle and all of its dependencies are registered with
 * AssetBundleManager. It then starts an async load from the bundle, or from Resources if the asset
 * name is missing and the fallback setting is on. GetAssetUnsafe reads the result from whichever
 * request was started, so it returns null until that request has produced an asset.
 */
using UnityEngine;

public class AssetBundleLoadAssetOperationFull<T> : AssetBundleLoadAssetOperation<T> where T : UnityEngine.Object {
	protected string m_AssetBundleName;
	protected string m_AssetName;

	protected AssetBundleRequest bundleRequest;

	public AssetBundleLoadAssetOperationFull (string bundleName, string assetName) {

		AssetLoader.Log("asset op from bundle " + bundleName+ "      asset : " + assetName);

		m_AssetBundleName = bundleName;
		m_AssetName = assetName;
	}

    protected override string AssetName {
		get {
			return string.Format ("{0} : {1}", m_AssetBundleName, m_AssetName);
		}
	}

	/// <summary>
	/// The finished bundle request takes priority; otherwise a started Resources fallback request
	/// is resolved through ResourceLoader.
	/// </summary>
	public override T GetAssetUnsafe () {

		if(bundleRequest != null && bundleRequest.isDone)
		{
			return bundleRequest.asset as T;
		}

		if(m_Request is ResourceRequest)
		{
			return ResourceLoader.LoadAssetFromAsyncOp<T>((ResourceRequest)m_Request);
		}
        
		return null;
	}

	/// <summary>
	/// Returns true while the bundle is still loading and false from the moment it is loaded,
	/// whether a request started or an error was recorded.
	/// </summary>
	public override bool Update () {

		// Once any request exists, its progress is no longer driven from here.
		if (m_Request != null) {
			return false;
		}

		// Passing true also requires every dependency bundle to be loaded; while not loaded,
		// m_DownloadingError receives the downloader's error for the bundle.
		bool isLoaded = AssetBundleManager.IsAssetBundleLoaded (m_AssetBundleName, out m_DownloadingError, true);

		if (isLoaded) {

            AssetLoader.Log("asset bundle loaded : " + m_AssetBundleName + ". try load asset : " + m_AssetName);

            // This is null if the asset name is not in the bundle; the asset then comes from
            // Resources when the settings allow it, or the operation ends with an error.
            bundleRequest = AssetBundleManager.GetAssetFromBundleAsync<T>(m_AssetBundleName, m_AssetName);

            m_Request = bundleRequest;

            if (m_Request == null) {
                if (AssetBundleSettings.FallbackOnResources) {
                    m_Request = ResourceLoader.LoadAssetAsync<T>(m_AssetName);
                } else {
                    m_DownloadingError = m_AssetName + " is not in the bundle";
                }
            }

            return false;
		}

		return true;
	}
}
