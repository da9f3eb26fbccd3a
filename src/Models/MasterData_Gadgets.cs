/*
 * The gadgets table, searched by gadget id through each user gadget's Gadget property.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The gadgets master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Gadgets : MasterDataCached<MasterData_Gadgets, MasterData_Gadget>
	{
		protected override string DataName { get { return "gadgets"; } }

		public List<MasterData_Gadget> Gadgets { get { return this.Datas; } }

		public MasterData_Gadget GetGadgetForGadgetId(int gadgetId)
		{
			// Linear search: returns the first match, or null when no row has that gadget_id.
			return this.Datas.Find(x => x.gadget_id == gadgetId);
		}
	}
}
