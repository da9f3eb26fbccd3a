using System.Collections;
using UnityEngine;

/// <summary>
/// The main scene's script: opens the home menu and, once it is shown, resends a tutorial step the
/// server did not take and launches the tutorial of the user's step.
/// </summary>
public class MainSceneController : MonoBehaviour
{
	private IEnumerator Start()
	{
		UIMenuManager menuManager = MonoSingleton<UIMenuManager>.GetInstance;
		menuManager.OpenMenu(UIMenuDefinitions.Menu.Home);
		while (!MonoSingleton<WorldManager>.GetInstance.IsReady || menuManager.CurrentMenu == null || menuManager.IsOpeningMenu)
		{
			yield return null;
		}
		TutorialManager tutorialManager = SimpleSingleton<TutorialManager>.GetInstance;
		yield return tutorialManager.SyncTutorial();
		tutorialManager.TryLaunchNextTutorial();
	}
}
