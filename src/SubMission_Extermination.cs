/// <summary>
/// Every enemy that appeared was defeated.
/// </summary>
public class SubMission_Extermination : ASubMission
{
	public override bool IsSuccess()
	{
		return Statistics.KillCount >= Statistics.EnemyCount;
	}
}
