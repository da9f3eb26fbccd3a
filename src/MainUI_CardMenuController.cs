/*
 * Gives the card menu's combine and deck edit buttons their listeners once, on Awake; each asks
 * the shared menu manager to open its menu.
 */
using UnityEngine.UI;

/// <summary>
/// The character menu's first page.
/// </summary>
public class MainUI_CardMenuController : AUIMenuEventListener
{
	public Button DeckEditButton;
	public Button CombineButton;

	private void Awake()
	{
		CombineButton.onClick.AddListener(() => MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.Card_Combine));
		DeckEditButton.onClick.AddListener(() => MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.Deck_Edition));
	}
}
