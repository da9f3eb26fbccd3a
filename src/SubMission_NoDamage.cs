/// <summary>
/// No unit of the player's deck took damage.
/// </summary>
public class SubMission_NoDamage : ASubMission
{
	public override bool IsSuccess()
	{
		return Statistics.DamageTaken == 0;
	}
}
