/*
 * The items table, exposing its rows and finding an item by id.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The items master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Items : MasterDataCached<MasterData_Items, MasterData_Item>
	{
		protected override string DataName { get { return "items"; } }

		public List<MasterData_Item> Items { get { return this.Datas; } }

		public MasterData_Item GetItemForItemID(int itemId)
		{
			// Returns the first row with that item_id, or null when none matches.
			return this.Datas.Find(x => x.item_id == itemId);
		}
	}
}
