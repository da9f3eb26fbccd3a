/// <summary>
/// The quest was cleared without a continue.
/// </summary>
public class SubMission_NoContinue : ASubMission
{
	public override bool IsSuccess()
	{
		return Statistics.ContinueCount == 0;
	}
}
