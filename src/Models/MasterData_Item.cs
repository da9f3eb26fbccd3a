namespace Models
{
	[System.Serializable]
	public class MasterData_Item : master_items_data
	{
		/// <summary>
		/// The items the code names, by item id.
		/// </summary>
		public enum Items
		{
			FreePurchaseItem = 1,
			PaidPurchaseItem = 2,
		}

		public Items Item { get { return (Items)this.item_id; } }
	}
}
