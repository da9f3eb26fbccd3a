/*
 * Walks the player through the sub-game clear step on the first slot of the sub-game slot list,
 * using a single coroutine that runs only while the tutorial step is SubGameClear. It first
 * reaches the slot selection menu, going through Home if needed, and waits for the slot list to
 * fill. If the first slot's lesson is not empty, it has the player finish or skip that lesson and
 * then tap the slot again once its timer container is shown. It then saves the step as finished
 * and waits out the result animation. Last, it opens the character list, lifts the sub-card
 * container above the tutorial layer for two dialogs, and hands off to the next tutorial.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubTutorial_SubGameClear : ATutorialController
{
	/// <summary>
	/// Shown after the first slot tap, only while the lesson is still unfinished and before the
	/// skip button prompt.
	/// </summary>
	private static readonly List<TutorialDialog> BeforeSkipDialogs = new List<TutorialDialog>
	{
		new TutorialDialog
		{
			ContentKey = "tutorial_subgameclear_002",
			FrameAnchor = TutorialDialog.FrameAnchors.Top
		}
	};

	/// <summary>
	/// Shown once the slot's remaining-time container becomes active, before the second slot tap.
	/// </summary>
	private static readonly List<TutorialDialog> SlotReadyDialogs = new List<TutorialDialog>
	{
		new TutorialDialog
		{
			ContentKey = "tutorial_subgameclear_004",
			FrameAnchor = TutorialDialog.FrameAnchors.Top
		}
	};

	/// <summary>
	/// Shown while the sub-card container sits on the tutorial sorting layer.
	/// </summary>
	private static readonly List<TutorialDialog> SubCardDialogs = new List<TutorialDialog>
	{
		new TutorialDialog
		{
			ContentKey = "tutorial_subgameclear_007",
			FrameAnchor = TutorialDialog.FrameAnchors.Top
		},
		new TutorialDialog
		{
			ContentKey = "tutorial_subgameclear_008",
			FrameAnchor = TutorialDialog.FrameAnchors.Top
		}
	};

	/// <summary>
	/// Read by position: 0 goes with the first slot tap, 1 with the skip button, 2 with the second
	/// slot tap and 3 with the character list button, so reordering pairs prompts with the wrong
	/// taps.
	/// </summary>
	private static readonly List<TutorialDialog> Dialogs = new List<TutorialDialog>
	{
		new TutorialDialog
		{
			ContentKey = "tutorial_subgameclear_001",
			FrameAnchor = TutorialDialog.FrameAnchors.Top
		},
		new TutorialDialog
		{
			ContentKey = "tutorial_subgameclear_003",
			FrameAnchor = TutorialDialog.FrameAnchors.Top
		},
		new TutorialDialog
		{
			ContentKey = "tutorial_subgameclear_005",
			FrameAnchor = TutorialDialog.FrameAnchors.Top
		},
		new TutorialDialog
		{
			ContentKey = "tutorial_subgameclear_006",
			FrameAnchor = TutorialDialog.FrameAnchors.Top
		}
	};

	protected override bool ShouldStartTutorial()
	{
		return SimpleSingleton<TutorialManager>.GetInstance.CurrentStep == TutorialManager.TutorialSteps.SubGameClear;
	}

	protected override IEnumerator DoTutorial_IE()
	{
		// From any menu other than Home, the home button is tapped first; after that the sub-game
		// button is tapped to reach slot selection.
		if (MonoSingleton<UIMenuManager>.GetInstance.CurrentMenu.MenuType != UIMenuDefinitions.Menu.SubGame_SlotSelection)
		{
			if (MonoSingleton<UIMenuManager>.GetInstance.CurrentMenu.MenuType != UIMenuDefinitions.Menu.Home)
			{
				MainUI_PortalController portalController = UnityEngine.Object.FindObjectOfType<MainUI_PortalController>();
				yield return DisplayTap(portalController.HomeButton);
			}
			MainUI_PortalController PotalController = UnityEngine.Object.FindObjectOfType<MainUI_PortalController>();
			yield return DisplayTap(PotalController.SubGameButton.transform);
		}

		MainUI_SubGameSlotSelectionController slotSelectionController = UnityEngine.Object.FindObjectOfType<MainUI_SubGameSlotSelectionController>();
		// Waits frame by frame until the list view exists and holds at least one entry, because
		// entries[0] is read right after.
		while (slotSelectionController.nomalSlotListView == null || slotSelectionController.nomalSlotListView.entries.Count == 0)
		{
			yield return null;
		}

		UISubGameSlotEntry slotEntry = slotSelectionController.nomalSlotListView.entries[0];
		// An empty lesson skips all slot taps and the result screen and goes straight to saving
		// the step and to the character list.
		bool skipToNextTutorial = slotEntry.Model.IsEmptyLesson();
		if (!skipToNextTutorial)
		{
			Vector3 originalModelPos = slotEntry.ModelHolder.transform.localPosition;
			Vector3 FGModelPos = originalModelPos;
			// The copy differs from the original only in z. The holder is moved there around each
			// slot tap and put back after, so originalModelPos has to be captured before the first
			// move.
			FGModelPos.z =  -1000f;
			bool skipToResult = false;
			// A lesson that is already finished bypasses the skip flow; skipToResult stays false,
			// so the code still waits for the timer container.
			if (!slotEntry.Model.IsFinishLesson())
			{
				slotEntry.ModelHolder.transform.localPosition = FGModelPos;
				yield return DisplayTap(slotEntry.transform, Dialogs[0]);
				slotEntry.ModelHolder.transform.localPosition = originalModelPos;
				// The lesson is checked again after the tap; if it is finished now, the timer wait
				// and the second slot tap are skipped.
				if (slotEntry.Model.IsFinishLesson())
				{
					skipToResult = true;
				}
				else
				{
					yield return DisplayDialogs(BeforeSkipDialogs);
					MainUI_ItemSelectionController itemSelectionController = UnityEngine.Object.FindObjectOfType<MainUI_ItemSelectionController>();
					yield return DisplayTap(itemSelectionController.SkipButton.transform, Dialogs[1]);
					// The YES confirmation, the loading wait and the optional OK tap happen only
					// if the skip-button tap left the lesson unfinished.
					if (!slotEntry.Model.IsFinishLesson())
					{
						yield return DisplayTap(MonoSingleton<DialogManager>.GetInstance.YESNOController.YESButton.transform);
						while (MonoSingleton<DialogManager>.GetInstance.LoadingIconController.IsOpen)
						{
							yield return null;
						}
						if (MonoSingleton<DialogManager>.GetInstance.OKController.IsOpen)
						{
							yield return DisplayTap(MonoSingleton<DialogManager>.GetInstance.OKController.Button.transform);
						}
					}
					// Back is triggered whether or not the YES path ran.
					SimpleSingleton<MainSceneAccessoryController>.GetInstance.BackButtonController.OnTap_Back();
				}
			}
			if (!skipToResult)
			{
				while (!slotEntry.RemainingTimeContainer.activeInHierarchy)
				{
					yield return null;
				}
				yield return DisplayDialogs(SlotReadyDialogs);
				slotEntry.ModelHolder.transform.localPosition = FGModelPos;
				yield return DisplayTap(slotEntry.transform, Dialogs[2]);
				slotEntry.ModelHolder.transform.localPosition = originalModelPos;
			}
		}
		// The step is saved as finished before the result screen, so the TryLaunchNextTutorial
		// call at the end sees the following step.
		yield return SimpleSingleton<TutorialManager>.GetInstance.SetCurrentStepFinished();
		if (!skipToNextTutorial)
		{
			MainUI_SubGameResultScene resultController = UnityEngine.Object.FindObjectOfType<MainUI_SubGameResultScene>();
			SimpleSingleton<TutorialUIController>.GetInstance.HideInputCache();
			// The first loop waits for the animation to start and the second waits for it to end.
			// With only the second loop, the wait could pass before the animation began. Input
			// cache display is hidden during the wait and restored before the confirm tap.
			while (!resultController.IsInAnimation)
			{
				yield return null;
			}
			while (resultController.IsInAnimation)
			{
				yield return null;
			}
			SimpleSingleton<TutorialUIController>.GetInstance.DisplayInputCache();
			yield return DisplayTap(resultController.ConfirmButton.transform);
		}
		yield return DisplayTap(slotSelectionController.CharacterListButton.transform, Dialogs[3]);
		MainUI_CharacterStatusSceneController charStatusController = UnityEngine.Object.FindObjectOfType<MainUI_CharacterStatusSceneController>();
		// The container gets a Canvas if it lacks one, is put on the tutorial sorting layer and
		// raised one order above that layer's value. overrideSorting is cleared after the dialogs,
		// so the container no longer uses its own sort order.
		Canvas subCardCanvas = charStatusController.SubCardContainer.AddMissingComponent<Canvas>();
		subCardCanvas.SetCanvasLayer(CanvasExtensions.SortingLayerTypes.Tutorial);
		subCardCanvas.sortingOrder += 1;
		yield return DisplayDialogs(SubCardDialogs);
		subCardCanvas.overrideSorting = false;
		SimpleSingleton<TutorialManager>.GetInstance.TryLaunchNextTutorial();
	}
}
