/*
 * Runs the closing tutorial step: intro dialogs, a required name change, then the same yes/no loop
 * as the intro step, repeated until yes. The name change window is reopened each time it closes
 * without OnNameChangeSuccess having fired. After the outro dialogs the step is marked finished,
 * the next tutorial is requested and the AssetBundleScene level is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubTutorial_Outro : ATutorialController
{
	private static readonly List<TutorialDialog> IntroDialogs;

	private static readonly List<TutorialDialog> AfterRenameDialogs;

	private static readonly List<TutorialDialog> QuestionDialogs;

	private static readonly List<TutorialDialog> NotReadyDialogs;

	private static readonly List<TutorialDialog> OutroDialogs;

	private bool answered;

	private bool isReady;

	/// <summary>
	/// Set only by the name change success callback; the rename loop runs until it is true.
	/// </summary>
	private bool isNameChanged;

	protected override bool ShouldStartTutorial()
	{
		return SimpleSingleton<TutorialManager>.GetInstance.CurrentStep == TutorialManager.TutorialSteps.Outro;
	}

	private void OnNameChangeSuccess()
	{
		isNameChanged = true;
	}

	protected override IEnumerator DoTutorial_IE()
	{
		yield return DisplayDialogs(SubTutorial_Outro.IntroDialogs);
		while (!isNameChanged)
		{
			// The window is opened with OnNameChangeSuccess as its callback; the loop then waits
			// while the window stays active, and if it closes without a success the window is
			// opened again.
			yield return MainUI_UserNameChangeController.OpenNameChangeWindow(OnNameChangeSuccess, false);
			MainUI_UserNameChangeController nameChangeController = UnityEngine.Object.FindObjectOfType<MainUI_UserNameChangeController>();
			while (nameChangeController.IsMenuActive)
			{
				yield return null;
			}
		}
		yield return DisplayDialogs(SubTutorial_Outro.AfterRenameDialogs);
		// The question dialog stays visible during the first round; after a no it is replaced by
		// the not-ready reply.
		DisplayDialog(SubTutorial_Outro.QuestionDialogs[0]);
		while (!isReady)
		{
			// Cleared every round so the wait below needs a fresh button press.
			answered = false;
			SimpleSingleton<TutorialUIController>.GetInstance.DisplayAnswerButtons(Localization.Get("tutorial_outro_005_answerYES"), Localization.Get("tutorial_outro_005_answerNO"), OnYES, OnNO);
			while (!answered)
			{
				yield return null;
			}
			if (!isReady)
			{
				HideDialog();
				// The same 0.2 second gap as in the intro step lies between hiding the dialog and
				// showing the reply.
				yield return new WaitForSeconds(0.2f);
				DisplayDialog(SubTutorial_Outro.NotReadyDialogs[0]);
			}
		}
		yield return DisplayDialogs(SubTutorial_Outro.OutroDialogs);
		yield return SimpleSingleton<TutorialManager>.GetInstance.SetCurrentStepFinished();
		SimpleSingleton<TutorialManager>.GetInstance.TryLaunchNextTutorial();
		// The level load comes last, after the next tutorial has been requested.
		WorldManager.LoadLevel("AssetBundleScene");
	}

	private void OnYES()
	{
		answered = true;
		isReady = true;
	}

	private void OnNO()
	{
		answered = true;
	}

	static SubTutorial_Outro()
	{
		IntroDialogs = new List<TutorialDialog>
		{
			new TutorialDialog
			{
				ContentKey = "tutorial_outro_001"
			},
			new TutorialDialog
			{
				ContentKey = "tutorial_outro_002"
			},
			new TutorialDialog
			{
				ContentKey = "tutorial_outro_003"
			}
		};
		AfterRenameDialogs = new List<TutorialDialog>
		{
			new TutorialDialog
			{
				ContentKey = "tutorial_outro_004"
			}
		};
		QuestionDialogs = new List<TutorialDialog>
		{
			new TutorialDialog
			{
				ContentKey = "tutorial_outro_005"
			}
		};
		NotReadyDialogs = new List<TutorialDialog>
		{
			new TutorialDialog
			{
				ContentKey = "tutorial_outro_005_02",
				NaviAnchor = TutorialDialog.NaviAnchors.Right
			}
		};
		OutroDialogs = new List<TutorialDialog>
		{
			new TutorialDialog
			{
				ContentKey = "tutorial_outro_005_01"
			},
			new TutorialDialog
			{
				ContentKey = "tutorial_outro_006"
			},
			new TutorialDialog
			{
				ContentKey = "tutorial_outro_007"
			},
			new TutorialDialog
			{
				ContentKey = "tutorial_outro_008"
			}
		};
	}
}
