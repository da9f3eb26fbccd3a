/// <summary>
/// Every card of the deck is of the type value1.
/// </summary>
public class SubMission_DeckType : ASubMission
{
	public override bool IsSuccess()
	{
		return IsWholeDeck(x => x.type_id == SubMissionData.value1);
	}
}
