/*
 * The cards table, exposing its rows as a list and finding a card by id.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The cards master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Cards : MasterDataCached<MasterData_Cards, MasterData_Card>
	{
		protected override string DataName { get { return "cards"; } }

		public List<MasterData_Card> Cards { get { return this.Datas; } }

		public MasterData_Card GetCardForCardId(int cardId)
		{
			// Linear search: the first row with that card_id wins, and the result is null when
			// none matches.
			return this.Datas.Find(x => x.card_id == cardId);
		}
	}
}
