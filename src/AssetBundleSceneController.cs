using System.Collections;
using UnityEngine;

/// <summary>
/// The asset bundle scene's script: holds the loading lock while the batch downloader fetches the
/// bundles' manifest and the bundles, then goes on to the main scene.
/// </summary>
public class AssetBundleSceneController : MonoBehaviour
{
	public const string SceneName = "AssetBundleScene";

	private void Awake()
	{
		MonoSingleton<WorldManager>.GetInstance.AddLoadingLock(this);
	}

	private IEnumerator Start()
	{
		yield return AssetBundleBatchDownloader.DownloadAll_IE();
		WorldManager world = MonoSingleton<WorldManager>.GetInstance;
		world.ReleaseLoadingLock(this);
		while (!world.IsReady)
		{
			yield return null;
		}
		WorldManager.LoadLevel(StartSceneController.MainSceneName);
	}
}
