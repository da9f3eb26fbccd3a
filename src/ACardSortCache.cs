/// <summary>
/// The sort and filter that a sort window edits before they are confirmed.
/// </summary>
public abstract class ACardSortCache
{
	public CardInventory_Sort TempCardSort = new CardInventory_Sort();
	public CardInventory_Filter TempCardFilter = new CardInventory_Filter();

	public virtual void ReadyToConfirm()
	{
	}
}
