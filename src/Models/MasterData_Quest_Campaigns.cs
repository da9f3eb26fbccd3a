/*
 * The quest campaigns table; a quest filters it by quest_id to list its campaigns, running or not.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The quest campaigns master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Quest_Campaigns : MasterDataCached<MasterData_Quest_Campaigns, MasterData_Quest_Campaign>
	{
		protected override string DataName { get { return "quest_campaigns"; } }

		/// <summary>
		/// Returns the Datas list itself.
		/// </summary>
		public List<MasterData_Quest_Campaign> Campaigns { get { return this.Datas; } }
	}
}
