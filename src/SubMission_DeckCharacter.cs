/// <summary>
/// The deck holds a card of the character value1.
/// </summary>
public class SubMission_DeckCharacter : ASubMission
{
	public override bool IsSuccess()
	{
		return DeckCards.Exists(x => x.character_id == SubMissionData.value1);
	}
}
