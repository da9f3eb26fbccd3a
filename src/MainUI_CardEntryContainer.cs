/// <summary>
/// The card inventory's sort and filter, shared by every card list.
/// </summary>
public static class MainUI_CardEntryContainer
{
	public static CardInventory_Sort CardSort = new CardInventory_Sort();
	public static CardInventory_Filter CardFilter = new CardInventory_Filter();
}
