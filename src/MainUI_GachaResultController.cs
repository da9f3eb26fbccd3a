/*
 * Open stores a draw's gacha id and copies of its lists in static fields, then opens the result
 * menu. Each time the menu opens, it plays the cards and then the gadgets, skipping an empty list,
 * and only afterwards shows the close button.
 */
using Models;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the reveal of a draw, its cards or its gadgets, then lets the player close it.
/// </summary>
public class MainUI_GachaResultController : AUIMenuEventListener
{
	private static int shownGachaId;
	private static List<UserCard> shownCards = new List<UserCard>();
	private static List<UserGadget> shownGadgets = new List<UserGadget>();

	public GachaAnimation_Card CardAnimation;
	public GachaAnimation_Gadget GadgetAnimation;
	public Button CloseButton;

	public static Coroutine Open(int gachaId, List<UserCard> cards, List<UserGadget> gadgets)
	{
		shownGachaId = gachaId;
		// These are copies because the gacha API controller clears its own lists at the start of
		// each draw, and the reveal must not lose them.
		shownCards = new List<UserCard>(cards);
		shownGadgets = new List<UserGadget>(gadgets);
		return MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.Gacha_Result);
	}

	private void Awake()
	{
		CloseButton.onClick.AddListener(() => MonoSingleton<UIMenuManager>.GetInstance.CloseCurrentMenu());
	}

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		// Stays hidden until the reveal ends, so the menu cannot be closed partway through an
		// animation.
		CloseButton.gameObject.SetActive(false);
		StartCoroutine(Reveal_IE());
	}

	private IEnumerator Reveal_IE()
	{
		if (shownCards.Count > 0)
		{
			yield return CardAnimation.PlayAnimation(shownCards, shownGachaId);
		}
		if (shownGadgets.Count > 0)
		{
			yield return GadgetAnimation.PlayAnimation(shownGadgets, shownGachaId);
		}
		CloseButton.gameObject.SetActive(true);
	}
}
