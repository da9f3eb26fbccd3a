/*
 * The gachas table, searched by gacha id when a price row resolves the item it consumes.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The gachas master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Gachas : MasterDataCached<MasterData_Gachas, MasterData_Gacha>
	{
		protected override string DataName { get { return "gachas"; } }

		public List<MasterData_Gacha> Gachas { get { return this.Datas; } }

		public MasterData_Gacha GetGachaForID(int gachaId)
		{
			// Returns the first row with that gacha_id, or null, which ConsumeItem turns into 0.
			return this.Datas.Find(x => x.gacha_id == gachaId);
		}
	}
}
