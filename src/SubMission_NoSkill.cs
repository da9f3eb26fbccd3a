/// <summary>
/// The player's deck used no skill.
/// </summary>
public class SubMission_NoSkill : ASubMission
{
	public override bool IsSuccess()
	{
		return Statistics.SkillCount == 0;
	}
}
