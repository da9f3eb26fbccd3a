using System.Collections.Generic;

/// <summary>
/// The deck editor: the user's decks, whose sub card holders open the choice of a gadget.
/// </summary>
public class MainUI_DeckEditionController : AUIMenuEventListener
{
	public MainUI_Deck_CharacterEntry CharacterEntryPrefab;
	public List<MainUI_DeckSelectionController.DeckEntry> DeckEntries;

	private void Awake()
	{
		DeckEntries = MainUI_DeckSelectionController.DeckEntry.CreateEntries(CharacterEntryPrefab, transform);
	}

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		MainUI_DeckSelectionController.DeckEntry.Refresh(DeckEntries);
	}
}
