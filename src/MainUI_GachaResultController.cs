using Models;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reveals the cards of a draw, then lets the player close it.
/// </summary>
public class MainUI_GachaResultController : AUIMenuEventListener
{
	private static List<UserCard> shownCards = new List<UserCard>();

	public Text CardNames;
	public Button CloseButton;
	public float RevealTime = 1f;

	public static Coroutine Open(List<UserCard> cards)
	{
		shownCards = new List<UserCard>(cards);
		return MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.Gacha_Result);
	}

	private void Awake()
	{
		CloseButton.onClick.AddListener(() => MonoSingleton<UIMenuManager>.GetInstance.CloseCurrentMenu());
	}

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		CardNames.text = string.Join("\n", shownCards.ConvertAll(x => x.Card.card_name));
		CloseButton.gameObject.SetActive(false);
		StartCoroutine(Reveal_IE());
	}

	private IEnumerator Reveal_IE()
	{
		yield return new WaitForSeconds(RevealTime);
		CloseButton.gameObject.SetActive(true);
	}
}
