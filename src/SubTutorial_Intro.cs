/*
 * Shows the intro dialogs, then asks a yes/no question until the player answers yes, replying to
 * each no with a not-ready dialog before asking again. The coroutine and the OnYES/OnNO callbacks
 * share the answered and isReady flags, which the coroutine polls once per frame. After a yes the
 * outro dialogs play, the step is marked finished and the next tutorial is requested.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubTutorial_Intro : ATutorialController
{
	private static readonly List<TutorialDialog> IntroDialogs;

	private static readonly List<TutorialDialog> QuestionDialogs;

	private static readonly List<TutorialDialog> NotReadyDialogs;

	private static readonly List<TutorialDialog> OutroDialogs;

	/// <summary>
	/// Set by either answer button; the coroutine clears it before each round.
	/// </summary>
	private bool answered;

	/// <summary>
	/// Set only by OnYES and never cleared, so once true it ends the question loop.
	/// </summary>
	private bool isReady;

	protected override bool ShouldStartTutorial()
	{
		return SimpleSingleton<TutorialManager>.GetInstance.CurrentStep == TutorialManager.TutorialSteps.Intro;
	}

	protected override IEnumerator DoTutorial_IE()
	{
		yield return DisplayDialogs(SubTutorial_Intro.IntroDialogs);
		DisplayDialog(SubTutorial_Intro.QuestionDialogs[0]);
		while (!isReady)
		{
			answered = false;
			// The buttons are shown anew each round with localized labels and both callbacks.
			SimpleSingleton<TutorialUIController>.GetInstance.DisplayAnswerButtons(Localization.Get("tutorial_intro_002_answerYES"), Localization.Get("tutorial_intro_002_answerNO"), OnYES, OnNO);
			while (!answered)
			{
				yield return null;
			}
			if (!isReady)
			{
				HideDialog();
				// A 0.2 second gap separates hiding the question from showing the not-ready reply,
				// and that reply stays up while the buttons are shown again.
				yield return new WaitForSeconds(0.2f);
				DisplayDialog(SubTutorial_Intro.NotReadyDialogs[0]);
			}
		}
		yield return DisplayDialogs(SubTutorial_Intro.OutroDialogs);
		yield return SimpleSingleton<TutorialManager>.GetInstance.SetCurrentStepFinished();
		SimpleSingleton<TutorialManager>.GetInstance.TryLaunchNextTutorial();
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

	static SubTutorial_Intro()
	{
		IntroDialogs = new List<TutorialDialog>
		{
			new TutorialDialog
			{
				ContentKey = "tutorial_intro_001"
			}
		};
		QuestionDialogs = new List<TutorialDialog>
		{
			new TutorialDialog
			{
				ContentKey = "tutorial_intro_002"
			}
		};
		NotReadyDialogs = new List<TutorialDialog>
		{
			new TutorialDialog
			{
				ContentKey = "tutorial_intro_002_01",
				NaviAnchor = TutorialDialog.NaviAnchors.Right
			}
		};
		OutroDialogs = new List<TutorialDialog>
		{
			new TutorialDialog
			{
				ContentKey = "tutorial_intro_002_02"
			},
			new TutorialDialog
			{
				ContentKey = "tutorial_intro_003"
			},
			new TutorialDialog
			{
				ContentKey = "tutorial_intro_004",
				DisplayIcon = true
			},
			new TutorialDialog
			{
				ContentKey = "tutorial_intro_005"
			}
		};
	}
}
