/*
 * The stones table, exposing its rows and finding a stone by id.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The stones master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Stones : MasterDataCached<MasterData_Stones, MasterData_Stone>
	{
		protected override string DataName { get { return "stones"; } }

		public List<MasterData_Stone> Stones { get { return this.Datas; } }

		public MasterData_Stone GetStoneForStoneID(int stoneId)
		{
			// Returns the first row with that stone_id, or null when none matches.
			return this.Datas.Find(x => x.stone_id == stoneId);
		}
	}
}
