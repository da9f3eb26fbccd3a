using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One part of the tutorial, living in the scene where it plays; it starts when the tutorial
/// reaches its step. Its steps show hints and point at controls through the TutorialUIController.
/// </summary>
public abstract class ATutorialController : MonoBehaviour
{
	protected abstract bool ShouldStartTutorial();

	protected abstract IEnumerator DoTutorial_IE();

	public void TryStartProcess()
	{
		if (this.ShouldStartTutorial())
		{
			this.StartCoroutine(this.DoTutorial_IE());
		}
	}

	/// <summary>
	/// Shows the hint until HideDialog.
	/// </summary>
	protected void DisplayDialog(TutorialDialog dialog)
	{
		SimpleSingleton<TutorialUIController>.GetInstance.DisplayDialog(dialog);
	}

	protected void HideDialog()
	{
		SimpleSingleton<TutorialUIController>.GetInstance.HideDialog();
	}

	/// <summary>
	/// Shows the hints one after the other; each stays until the player taps it.
	/// </summary>
	protected IEnumerator DisplayDialogs(List<TutorialDialog> dialogs)
	{
		TutorialUIController tutorialUI = SimpleSingleton<TutorialUIController>.GetInstance;
		foreach (TutorialDialog dialog in dialogs)
		{
			tutorialUI.DisplayDialog(dialog);
			while (!tutorialUI.IsDialogTapped)
			{
				yield return null;
			}
			tutorialUI.HideDialog();
		}
	}

	/// <summary>
	/// Points at the target, with the hint when one is given, and ends once the player has tapped it
	/// and the menu that the tap opens is shown. The tap still reaches the target's own handlers.
	/// </summary>
	protected IEnumerator DisplayTap(Transform target, TutorialDialog dialog = null)
	{
		TutorialUIController tutorialUI = SimpleSingleton<TutorialUIController>.GetInstance;
		if (dialog != null)
		{
			tutorialUI.DisplayDialog(dialog);
		}
		tutorialUI.DisplayTap(target);
		while (!tutorialUI.IsTargetTapped)
		{
			yield return null;
		}
		tutorialUI.HideTap();
		if (dialog != null)
		{
			tutorialUI.HideDialog();
		}
		yield return null;
		while (MonoSingleton<UIMenuManager>.HasInstance() && MonoSingleton<UIMenuManager>.GetInstance.IsOpeningMenu)
		{
			yield return null;
		}
	}
}
