/*
 * Guides the player to the gacha whose id comes from the TutorialGachaID config, has them draw
 * from it and confirm, then waits for the draw and its result menu to end. If the draw produced
 * new cards, the first one is placed in the current deck's second character slot and the deck is
 * saved through this component's own APIController. Dialogs are shown without yielding around taps
 * and hidden afterward. The static SubTutorial_SetClear moves the stored step from GACHA to
 * ADV_002 in both player prefs and user info.
 */
using Models;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubTutorial_Gacha : ATutorialController
{
	public MainUI_Deck_APIController APIController;

	private static readonly List<TutorialDialog> IntroDialogs;

	private static readonly List<TutorialDialog> OutroDialogs;

	protected override bool ShouldStartTutorial()
	{
		return SimpleSingleton<TutorialManager>.GetInstance.CurrentStep == TutorialManager.TutorialSteps.GACHA;
	}

	protected override IEnumerator DoTutorial_IE()
	{
		MainUI_PortalController portalController = UnityEngine.Object.FindObjectOfType<MainUI_PortalController>();
		// DisplayDialog is not yielded, so the dialog stays up during the tap below and HideDialog
		// removes it afterward.
		DisplayDialog(SubTutorial_Gacha.IntroDialogs[0]);
		yield return DisplayTap(portalController.GachaButton);
		HideDialog();
		MainUI_GachaController gachaController = UnityEngine.Object.FindObjectOfType<MainUI_GachaController>();
		// The Find below runs only once at least one gacha entry exists.
		while (gachaController.GachaEntries.Count == 0)
		{
			yield return null;
		}
		// -1 is passed to GetInt as the fallback value.
		int tutorialGachaID = MonoSingleton<WebModelData>.GetInstance.MasterData.Configs.GetInt(MasterData_Configs.ConfigKeys.TutorialGachaID, -1);
		MainUI_GachaEntry gachaEntry = gachaController.GachaEntries.Find((MainUI_GachaEntry x) => x.Gacha.gacha_id == tutorialGachaID);
		// Scrolling to the entry waits until the gacha menu reports itself active.
		while (!gachaController.IsMenuActive)
		{
			yield return null;
		}
		gachaController.ScrollToGacha(gachaEntry);
		DisplayDialog(SubTutorial_Gacha.IntroDialogs[1]);
		yield return DisplayTap(gachaEntry.Buttons[0].transform);
		HideDialog();
		// The draw is confirmed through the YES button of the shared YES/NO dialog.
		yield return DisplayTap(MonoSingleton<DialogManager>.GetInstance.YESNOController.YESButton.transform);
		// One frame passes before IsExecutingGacha is first read, so it is not checked on the same
		// frame the confirm tap completes.
		yield return null;
		while (gachaController.IsExecutingGacha)
		{
			yield return null;
		}
		MainUI_GachaResultController gachaResultController = UnityEngine.Object.FindObjectOfType<MainUI_GachaResultController>();
		while (gachaResultController.IsMenuActive)
		{
			yield return null;
		}
		// NewCards is read from the gacha menu's API controller, while the save below goes through
		// this component's APIController.
		if (gachaController.APIController.NewCards.Count > 0)
		{
			UserCard card = gachaController.APIController.NewCards[0];
			UserDeck currentDeck = MonoSingleton<WebModelData>.GetInstance.UserInfos.CurrentDeck;
			// Index 1 is the second deck character; with fewer than two the error is logged and
			// the deck is still saved, unchanged.
			if (currentDeck.DeckCharacters.Count >= 2)
			{
				currentDeck.DeckCharacters[1].user_card_id = card.id;
			}
			else
			{
				Debug.LogError("Invalid deck character count !");
			}
			APIController.DoSaveDeckAPI(currentDeck);
		}
		yield return DisplayDialogs(SubTutorial_Gacha.OutroDialogs);
		SimpleSingleton<TutorialManager>.GetInstance.TryLaunchNextTutorial();
	}

	public static void SubTutorial_SetClear()
	{
		if (SimpleSingleton<TutorialManager>.GetInstance.CurrentStep == TutorialManager.TutorialSteps.GACHA)
		{
			// Writes ADV_002 as an int to both stores; nothing is written unless the current step
			// is GACHA.
			int tutorialStep = (int)TutorialManager.TutorialSteps.ADV_002;
			PlayerPrefsHelper.SetTutorialStep(tutorialStep);
			MonoSingleton<WebModelData>.GetInstance.UserInfos.tutorial = tutorialStep;
		}
	}

	static SubTutorial_Gacha()
	{
		IntroDialogs = new List<TutorialDialog>
		{
			new TutorialDialog
			{
				ContentKey = "tutorial_gacha_001",
				FrameAnchor = TutorialDialog.FrameAnchors.Top
			},
			new TutorialDialog
			{
				ContentKey = "tutorial_gacha_002",
				FrameAnchor = TutorialDialog.FrameAnchors.Top
			}
		};
		OutroDialogs = new List<TutorialDialog>
		{
			new TutorialDialog
			{
				ContentKey = "tutorial_gacha_003",
				FrameAnchor = TutorialDialog.FrameAnchors.Top,
				NaviAnchor = TutorialDialog.NaviAnchors.Right
			}
		};
	}
}
