/*
 * Scripts the sub-game set step as a fixed sequence. The player opens the sub-game menu, picks the
 * first slot and then the first character, presses next, picks the first time entry and confirms
 * YES. The step is then saved as finished, the outro dialogs play, and the next tutorial is
 * launched. Each list is read at index 0 directly after the tap that opens it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubTutorial_SubGameSet : ATutorialController
{
	/// <summary>
	/// Played before any tap.
	/// </summary>
	private static readonly List<TutorialDialog> IntroDialogs = new List<TutorialDialog>
	{
		new TutorialDialog
		{
			ContentKey = "tutorial_subgameset_001"
		}
	};

	/// <summary>
	/// Played after the sub-game button tap and before the slot tap.
	/// </summary>
	private static readonly List<TutorialDialog> LessonIntroDialogs = new List<TutorialDialog>
	{
		new TutorialDialog
		{
			ContentKey = "tutorial_subgameset_003"
		}
	};

	/// <summary>
	/// Read by position: 0 goes with the sub-game button, 1 with the first slot and 2 with the
	/// first character.
	/// </summary>
	private static readonly List<TutorialDialog> Dialogs = new List<TutorialDialog>
	{
		new TutorialDialog
		{
			ContentKey = "tutorial_subgameset_002"
		},
		new TutorialDialog
		{
			ContentKey = "tutorial_subgameset_004",
			FrameAnchor = TutorialDialog.FrameAnchors.Bottom
		},
		new TutorialDialog
		{
			ContentKey = "tutorial_subgameset_005",
			FrameAnchor = TutorialDialog.FrameAnchors.Top
		}
	};

	/// <summary>
	/// Played after the step is saved. The last two set only NaviAnchor, so their FrameAnchor keeps
	/// the Center default.
	/// </summary>
	private static readonly List<TutorialDialog> OutroDialogs = new List<TutorialDialog>
	{
		new TutorialDialog
		{
			ContentKey = "tutorial_subgameset_006",
			FrameAnchor = TutorialDialog.FrameAnchors.Top
		},
		new TutorialDialog
		{
			ContentKey = "tutorial_subgameset_007",
			NaviAnchor = TutorialDialog.NaviAnchors.Right
		},
		new TutorialDialog
		{
			ContentKey = "tutorial_subgameset_008",
			NaviAnchor = TutorialDialog.NaviAnchors.Right
		}
	};

	protected override bool ShouldStartTutorial()
	{
		return SimpleSingleton<TutorialManager>.GetInstance.CurrentStep == TutorialManager.TutorialSteps.SubGameSet;
	}

	protected override IEnumerator DoTutorial_IE()
	{
		yield return DisplayDialogs(IntroDialogs);
		MainUI_PortalController PotalController = UnityEngine.Object.FindObjectOfType<MainUI_PortalController>();
		yield return DisplayTap(PotalController.SubGameButton.transform, Dialogs[0]);
		yield return DisplayDialogs(LessonIntroDialogs);
		MainUI_SubGameSlotSelectionController slotSelectionController = UnityEngine.Object.FindObjectOfType<MainUI_SubGameSlotSelectionController>();
		UISubGameSlotEntry slotEntry = slotSelectionController.nomalSlotListView.entries[0];
		yield return DisplayTap(slotEntry.transform, Dialogs[1]);
		MainUI_CharacterSelectionController characterSelectionController = UnityEngine.Object.FindObjectOfType<MainUI_CharacterSelectionController>();
		SubGame_CharacterSelectionEntry charSelect = characterSelectionController.entries[0];
		yield return DisplayTap(charSelect.transform, Dialogs[2]);
		SubGame_CommonAreaController commonAreaController = UnityEngine.Object.FindObjectOfType<SubGame_CommonAreaController>();
		// The next button, first time entry and YES button are tapped without dialogs.
		yield return DisplayTap(commonAreaController.buttonArea.nextButton.transform);
		MainUI_TimeSelectionController timeSelectionController = UnityEngine.Object.FindObjectOfType<MainUI_TimeSelectionController>();
		yield return DisplayTap(timeSelectionController.entries[0].transform);
		yield return DisplayTap(MonoSingleton<DialogManager>.GetInstance.YESNOController.YESButton.transform);
		// Saving moves the step one enum value on, to SubGameClear, before the outro.
		// TryLaunchNextTutorial below therefore works from that step.
		yield return SimpleSingleton<TutorialManager>.GetInstance.SetCurrentStepFinished();
		yield return DisplayDialogs(OutroDialogs);
		SimpleSingleton<TutorialManager>.GetInstance.TryLaunchNextTutorial();
	}
}
