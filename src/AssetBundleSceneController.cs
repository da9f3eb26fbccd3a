using System.Collections;
using UnityEngine;

/// <summary>
/// The asset bundle scene's script: holds the loading lock while the batch downloader fetches the
/// bundles' manifest and the bundles, finishes a download step of the tutorial, then goes on to the
/// main scene.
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
		TutorialManager tutorialManager = SimpleSingleton<TutorialManager>.GetInstance;
		if (tutorialManager.CurrentStep == TutorialManager.TutorialSteps.Download_01 || tutorialManager.CurrentStep == TutorialManager.TutorialSteps.Download_02)
		{
			yield return tutorialManager.SetCurrentStepFinished();
		}
		WorldManager world = MonoSingleton<WorldManager>.GetInstance;
		world.ReleaseLoadingLock(this);
		while (!world.IsReady)
		{
			yield return null;
		}
		WorldManager.LoadLevel(StartSceneController.MainSceneName);
	}
}
