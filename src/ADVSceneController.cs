using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The story scene's script: shows the story left in WebModelData.CurrentADV until the player taps
/// on, finishes the tutorial step of a story, then goes back to the main scene.
/// </summary>
public class ADVSceneController : MonoBehaviour
{
	public Text StoryText;

	public Button NextButton;

	private bool isTapped;

	private IEnumerator Start()
	{
		StoryText.text = MonoSingleton<WebModelData>.GetInstance.CurrentADV.name;
		NextButton.onClick.AddListener(() => isTapped = true);
		while (!isTapped || !MonoSingleton<WorldManager>.GetInstance.IsReady)
		{
			yield return null;
		}
		TutorialManager tutorialManager = SimpleSingleton<TutorialManager>.GetInstance;
		if (tutorialManager.IsADV())
		{
			yield return tutorialManager.SetCurrentStepFinished();
		}
		WorldManager.LoadLevel(StartSceneController.MainSceneName);
	}
}
