using UnityEngine;

/// <summary>
/// Loading one asset, to be yielded in a coroutine: each poll lets the operation advance until its
/// request is done or a download error ends it.
/// </summary>
public abstract class AssetBundleLoadAssetOperation<T> : CustomYieldInstruction where T : Object
{
	protected AsyncOperation m_Request;
	protected string m_DownloadingError;

	protected abstract string AssetName { get; }

	public abstract T GetAssetUnsafe();

	/// <summary>True while the operation still waits before it can make its request.</summary>
	public abstract bool Update();

	public bool IsDone()
	{
		return !string.IsNullOrEmpty(m_DownloadingError) || (m_Request != null && m_Request.isDone);
	}

	public override bool keepWaiting
	{
		get
		{
			if (!IsDone())
			{
				Update();
			}
			return !IsDone();
		}
	}

	public U GetAsset<U>() where U : Object
	{
		if (!string.IsNullOrEmpty(m_DownloadingError))
		{
			Debug.LogError("Failed to load " + AssetName + " : " + m_DownloadingError);
			return null;
		}
		return GetAssetUnsafe() as U;
	}
}
