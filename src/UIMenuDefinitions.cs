/// <summary>
/// The menus UIMenuManager opens, each loaded from the prefab at its path.
/// </summary>
public static class UIMenuDefinitions
{
	public enum Menu
	{
		Home,
		Deck_ObjectSelection,
		SubGame_SlotSelection,
		CombineEvolAnimation,
		Gacha,
		Gacha_Result,
		Quest_Category,
		Quest_Selection,
		Quest_Confirmation,
		Quest_SupportSelection,
		Quest_DeckSelection,
		CardMenu,
		Deck_Edition,
		SubGame_ItemSelection,
		SubGame_Result,
		SubGame_CharacterSelection,
		SubGame_TimeSelection,
		CharacterStatus,
		UserNameChange,
		Card_Combine
	}

	public const string MenuPathRoot = "UIMenus/";

	public static string GetPrefabPath(Menu menu)
	{
		return MenuPathRoot + menu;
	}
}
