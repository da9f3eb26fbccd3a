/*
 * The gacha prices table; each price row finds the item it costs through its gacha's row.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The gacha prices master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_GachaPrices : MasterDataCached<MasterData_GachaPrices, MasterData_GachaPrice>
	{
		protected override string DataName { get { return "gacha_prices"; } }

		/// <summary>
		/// Returns the Datas list itself.
		/// </summary>
		public List<MasterData_GachaPrice> GachaPrices { get { return this.Datas; } }
	}
}
