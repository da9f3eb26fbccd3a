/*
 * Walks the player from the portal's character button into deck editing and, for the first
 * character of the first deck, has them fill empty sub-card slots with gadgets. Each step yields
 * on DisplayTap or DisplayDialogs before the next menu's controller is looked up, so every
 * controller is found only after the tap leading to it has completed. Up to two slot-filling
 * passes run, each gated on the character's current gadget count and its level's sub_card_num. The
 * step is then marked finished, the outro plays, and the manager is asked to start the next
 * tutorial.
 */
using Models;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubTutorial_DeckEdit : ATutorialController
{
	private static readonly List<TutorialDialog> Dialogs;

	private static readonly List<TutorialDialog> SecondSubCardDialogs;

	private static readonly List<TutorialDialog> OutroDialogs;

	protected override bool ShouldStartTutorial()
	{
		return SimpleSingleton<TutorialManager>.GetInstance.CurrentStep == TutorialManager.TutorialSteps.DeckEdit;
	}

	protected override IEnumerator DoTutorial_IE()
	{
		MainUI_PortalController portalController = UnityEngine.Object.FindObjectOfType<MainUI_PortalController>();
		yield return DisplayTap(portalController.CharacterButton, SubTutorial_DeckEdit.Dialogs[0]);
		MainUI_CardMenuController cardController = UnityEngine.Object.FindObjectOfType<MainUI_CardMenuController>();
		yield return DisplayTap(cardController.DeckEditButton.transform);
		MainUI_DeckEditionController deckEditionController = UnityEngine.Object.FindObjectOfType<MainUI_DeckEditionController>();
		MainUI_Deck_CharacterEntry charEntry = deckEditionController.DeckEntries[0].Characters[0];
		// The user character is looked up by the main card's character_id so that its level data
		// can say how many sub-card slots are open.
		UserCharacter character = MonoSingleton<WebModelData>.GetInstance.UserInfos.GetUserCharacterForCharacterID(charEntry.UserDeckCharacter.MainCard.Card.character_id);
		// The first pass needs an empty gadget list and at least one open slot; with sub_card_num
		// 0 neither pass runs.
		if (deckEditionController.DeckEntries[0].Characters[0].UserDeckCharacter.Gadgets.Count == 0 && character.CharacterLevel.sub_card_num > 0)
		{
			yield return DisplayTap(charEntry.SubCardEntryHolders[0]);
			// Polling each frame until the UI manager reports the object-selection menu loaded
			// keeps the FindObjectOfType below from running before that menu exists.
			while (MonoSingleton<UIMenuManager>.GetInstance.GetLoadedUIMenu(UIMenuDefinitions.Menu.Deck_ObjectSelection) == null)
			{
				yield return null;
			}
			MainUI_Deck_ObjectSelectionController cardSelectionController = UnityEngine.Object.FindObjectOfType<MainUI_Deck_ObjectSelectionController>();
			while (!cardSelectionController.CardInventory.IsRefreshed)
			{
				yield return null;
			}
			// Picks the first gadget entry whose lockMask is exactly 0.
			UIGadgetEntry freeEntry = cardSelectionController.GadgetInventory.gadgetEntries.Find((UIGadgetEntry x) => x.lockMask == 0);
			yield return DisplayTap(freeEntry.transform, SubTutorial_DeckEdit.Dialogs[1]);
			yield return DisplayTap(cardSelectionController.ObjectConfirmation.ConfirmButton.transform);
		}
		// Gadgets.Count is read again here, after the first pass. With sub_card_num 2 and no
		// gadgets both passes can run; with sub_card_num 1 only the first can.
		if (deckEditionController.DeckEntries[0].Characters[0].UserDeckCharacter.Gadgets.Count <= 1 && character.CharacterLevel.sub_card_num > 1)
		{
			// The second pass repeats the first against slot holder 1, with its own opening dialog
			// and no dialog on the gadget tap.
			yield return DisplayDialogs(SubTutorial_DeckEdit.SecondSubCardDialogs);
			yield return DisplayTap(charEntry.SubCardEntryHolders[1]);
			while (MonoSingleton<UIMenuManager>.GetInstance.GetLoadedUIMenu(UIMenuDefinitions.Menu.Deck_ObjectSelection) == null)
			{
				yield return null;
			}
			MainUI_Deck_ObjectSelectionController cardSelectionController = UnityEngine.Object.FindObjectOfType<MainUI_Deck_ObjectSelectionController>();
			while (!cardSelectionController.CardInventory.IsRefreshed)
			{
				yield return null;
			}
			UIGadgetEntry freeEntry = cardSelectionController.GadgetInventory.gadgetEntries.Find((UIGadgetEntry x) => x.lockMask == 0);
			yield return DisplayTap(freeEntry.transform);
			yield return DisplayTap(cardSelectionController.ObjectConfirmation.ConfirmButton.transform);
		}
		// The finished call completes before the outro dialogs start, and the next tutorial is
		// requested only after they end.
		yield return SimpleSingleton<TutorialManager>.GetInstance.SetCurrentStepFinished();
		yield return DisplayDialogs(SubTutorial_DeckEdit.OutroDialogs);
		SimpleSingleton<TutorialManager>.GetInstance.TryLaunchNextTutorial();
	}

	static SubTutorial_DeckEdit()
	{
		// Dialogs[0] goes with the character-button tap and Dialogs[1] with the first gadget tap;
		// SecondSubCardDialogs opens the second pass and OutroDialogs closes the step.
		Dialogs = new List<TutorialDialog>
		{
			new TutorialDialog
			{
				ContentKey = "tutorial_deckedit_001",
				FrameAnchor = TutorialDialog.FrameAnchors.Top
			},
			new TutorialDialog
			{
				ContentKey = "tutorial_deckedit_002",
				FrameAnchor = TutorialDialog.FrameAnchors.Center
			}
		};
		SecondSubCardDialogs = new List<TutorialDialog>
		{
			new TutorialDialog
			{
				ContentKey = "tutorial_deckedit_003",
				FrameAnchor = TutorialDialog.FrameAnchors.Center
			}
		};
		OutroDialogs = new List<TutorialDialog>
		{
			new TutorialDialog
			{
				ContentKey = "tutorial_deckedit_004",
				FrameAnchor = TutorialDialog.FrameAnchors.Center,
				NaviAnchor = TutorialDialog.NaviAnchors.Right
			},
			new TutorialDialog
			{
				ContentKey = "tutorial_deckedit_005",
				FrameAnchor = TutorialDialog.FrameAnchors.Center,
				NaviAnchor = TutorialDialog.NaviAnchors.Right
			}
		};
	}
}
