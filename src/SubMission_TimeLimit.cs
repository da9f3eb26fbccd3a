/// <summary>
/// The battle took at most value1 seconds.
/// </summary>
public class SubMission_TimeLimit : ASubMission
{
	public override bool IsSuccess()
	{
		return Statistics.BattleTime <= SubMissionData.value1;
	}
}
