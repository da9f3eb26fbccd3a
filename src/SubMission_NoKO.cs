/// <summary>
/// No unit of the player's deck went down.
/// </summary>
public class SubMission_NoKO : ASubMission
{
	public override bool IsSuccess()
	{
		return Statistics.ActivePlayerUnitDown == 0;
	}
}
