using UnityEngine.UI;

/// <summary>
/// The character menu's first page.
/// </summary>
public class MainUI_CardMenuController : AUIMenuEventListener
{
	public Button DeckEditButton;

	private void Awake()
	{
		DeckEditButton.onClick.AddListener(() => MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.Deck_Edition));
	}
}
