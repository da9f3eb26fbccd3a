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
		CombineEvolAnimation
	}

	public const string MenuPathRoot = "UIMenus/";

	public static string GetPrefabPath(Menu menu)
	{
		return MenuPathRoot + menu;
	}
}
