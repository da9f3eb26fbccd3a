using System.Collections.Generic;
using Models;

/// <summary>
/// Every card of the deck is of the element value1.
/// </summary>
public class SubMission_DeckElement : ASubMission
{
	public override bool IsSuccess()
	{
		List<MasterData_Card> cards = DeckCards;
		return cards.Count > 0 && cards.TrueForAll(x => x.element_id == SubMissionData.value1);
	}
}
