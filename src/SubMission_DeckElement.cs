/// <summary>
/// Every card of the deck is of the element value1.
/// </summary>
public class SubMission_DeckElement : ASubMission
{
	public override bool IsSuccess()
	{
		return IsWholeDeck(x => x.element_id == SubMissionData.value1);
	}
}
