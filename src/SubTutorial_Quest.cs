/*
 * Leads the player from the portal's Quest button through the main quest category, the first
 * listed quest, solo play and the first support, to the deck selection screen. There the second
 * character of the first deck is drawn above other UI while three explanation dialogs play, then
 * restored before the Start tap. Each menu's controller is found only after the tap leading to it
 * has completed. The step is marked finished at the end, and no next tutorial is requested from
 * here.
 */
using Models;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubTutorial_Quest : ATutorialController
{
	private static readonly List<TutorialDialog> IntroDialogs;

	private static readonly List<TutorialDialog> DeckExplanation;

	private static readonly List<TutorialDialog> Dialogs;

	protected override bool ShouldStartTutorial()
	{
		return SimpleSingleton<TutorialManager>.GetInstance.CurrentStep == TutorialManager.TutorialSteps.QuestSelection;
	}

	protected override IEnumerator DoTutorial_IE()
	{
		yield return DisplayDialogs(SubTutorial_Quest.IntroDialogs);
		MainUI_PortalController portalController = UnityEngine.Object.FindObjectOfType<MainUI_PortalController>();
		yield return DisplayTap(portalController.QuestButton, SubTutorial_Quest.Dialogs[0]);
		MainUI_QuestCategoryController questCategoryController = UnityEngine.Object.FindObjectOfType<MainUI_QuestCategoryController>();
		yield return DisplayTap(questCategoryController.MainQuestButton, SubTutorial_Quest.Dialogs[1]);
		MainUI_QuestSelectionController questSelectionController = UnityEngine.Object.FindObjectOfType<MainUI_QuestSelectionController>();
		// The first quest is tapped only once the quest list is non-empty.
		while (questSelectionController.CurrentQuests.Count <= 0)
		{
			yield return null;
		}
		yield return DisplayTap(questSelectionController.CurrentQuests[0].transform, SubTutorial_Quest.Dialogs[2]);
		MainUI_QuestConfirmationController questConfirmationController = UnityEngine.Object.FindObjectOfType<MainUI_QuestConfirmationController>();
		yield return DisplayTap(questConfirmationController.SoloButton.transform);
		MainUI_SupportSelectionController supportSelectionController = UnityEngine.Object.FindObjectOfType<MainUI_SupportSelectionController>();
		// Scrolling stays off from before the supports load until the first support has been
		// tapped, and the loading icon covers both the request and the wait for at least one
		// support entry.
		supportSelectionController.ScrollRect.enabled = false;
		DialogManager.OpenDialog_LoadingIcon();
		while (supportSelectionController.IsProcessingRequest)
		{
			yield return null;
		}
		while (supportSelectionController.Supports.Count <= 0)
		{
			yield return null;
		}
		DialogManager.CloseDialog_LoadingIcon();
		yield return DisplayTap(supportSelectionController.Supports[0].transform, SubTutorial_Quest.Dialogs[3]);
		supportSelectionController.ScrollRect.enabled = true;
		MainUI_DeckSelectionController deckSelectionController = UnityEngine.Object.FindObjectOfType<MainUI_DeckSelectionController>();
		// Characters[1] is the second character of the first deck entry.
		MainUI_Deck_CharacterEntry charEntry = deckSelectionController.DeckEntries[0].Characters[1];
		// A Canvas with overrideSorting on the Tutorial layer, one sorting order higher, draws
		// this entry apart from its parent canvas order.
		Canvas charCanvas = charEntry.gameObject.AddMissingComponent<Canvas>();
		charCanvas.overrideSorting = true;
		charCanvas.SetCanvasLayer(CanvasExtensions.SortingLayerTypes.Tutorial);
		charCanvas.sortingOrder++;
		// The model holder is moved 750 units along negative local z for the explanation.
		charEntry.ModelHolder.localPosition = Vector3.forward * -750f;
		yield return DisplayDialogs(SubTutorial_Quest.DeckExplanation);
		// Undone after the dialogs: the sorting override is turned off and the position set to
		// Vector3.zero rather than to any saved earlier value; the Canvas itself stays on the
		// object.
		charCanvas.overrideSorting = false;
		charEntry.ModelHolder.localPosition = Vector3.zero;
		yield return DisplayTap(deckSelectionController.StartButton.transform, SubTutorial_Quest.Dialogs[4]);
		yield return SimpleSingleton<TutorialManager>.GetInstance.SetCurrentStepFinished();
	}

	static SubTutorial_Quest()
	{
		IntroDialogs = new List<TutorialDialog>
		{
			new TutorialDialog
			{
				ContentKey = "tutorial_quest_001",
				FrameAnchor = TutorialDialog.FrameAnchors.Center,
				NaviAnchor = TutorialDialog.NaviAnchors.Right
			}
		};
		DeckExplanation = new List<TutorialDialog>
		{
			new TutorialDialog
			{
				ContentKey = "tutorial_quest_006",
				FrameAnchor = TutorialDialog.FrameAnchors.Top
			},
			new TutorialDialog
			{
				ContentKey = "tutorial_quest_007",
				FrameAnchor = TutorialDialog.FrameAnchors.Top
			},
			new TutorialDialog
			{
				ContentKey = "tutorial_quest_008",
				FrameAnchor = TutorialDialog.FrameAnchors.Top
			}
		};
		// Index order differs from key order: Dialogs[4] uses key 009, shown after the
		// DeckExplanation keys 006 to 008.
		Dialogs = new List<TutorialDialog>
		{
			new TutorialDialog
			{
				ContentKey = "tutorial_quest_002",
				FrameAnchor = TutorialDialog.FrameAnchors.Top
			},
			new TutorialDialog
			{
				ContentKey = "tutorial_quest_003",
				FrameAnchor = TutorialDialog.FrameAnchors.Bottom
			},
			new TutorialDialog
			{
				ContentKey = "tutorial_quest_004",
				FrameAnchor = TutorialDialog.FrameAnchors.Bottom
			},
			new TutorialDialog
			{
				ContentKey = "tutorial_quest_005",
				FrameAnchor = TutorialDialog.FrameAnchors.Bottom
			},
			new TutorialDialog
			{
				ContentKey = "tutorial_quest_009",
				FrameAnchor = TutorialDialog.FrameAnchors.Center
			}
		};
	}
}
