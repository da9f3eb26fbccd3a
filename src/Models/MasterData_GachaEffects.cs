/*
 * The gacha effects table; each of its rows turns its movie rates into a weight dictionary.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The gacha effects master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_GachaEffects : MasterDataCached<MasterData_GachaEffects, MasterData_GachaEffect>
	{
		protected override string DataName { get { return "gacha_effects"; } }

		/// <summary>
		/// Returns the Datas list itself.
		/// </summary>
		public List<MasterData_GachaEffect> GachaEffects { get { return this.Datas; } }
	}
}
