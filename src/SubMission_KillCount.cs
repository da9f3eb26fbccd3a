/// <summary>
/// At least value1 enemies were defeated.
/// </summary>
public class SubMission_KillCount : ASubMission
{
	public override bool IsSuccess()
	{
		return Statistics.KillCount >= SubMissionData.value1;
	}
}
