/*
 * The card rarities table, searched linearly by rarity id.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The card rarities master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_CardRarities : MasterDataCached<MasterData_CardRarities, MasterData_CardRarity>
	{
		protected override string DataName { get { return "card_rarities"; } }

		public MasterData_CardRarity GetRarityForRarityID(int rarityId)
		{
			// List.Find returns the first row that matches, or null when no row has that
			// rarity_id.
			return this.Datas.Find(x => x.rarity_id == rarityId);
		}
	}
}
