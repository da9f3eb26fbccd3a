/*
 * Holds the adv rows under the data name advs.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The story scenes master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Advs : MasterDataCached<MasterData_Advs, MasterData_Adv>
	{
		protected override string DataName { get { return "advs"; } }

		public List<MasterData_Adv> Advs { get { return this.Datas; } }

		public MasterData_Adv GetADVForID(int advId)
		{
			// Returns the first row with that adv_id, or null when none matches.
			return this.Datas.Find(x => x.adv_id == advId);
		}
	}
}
