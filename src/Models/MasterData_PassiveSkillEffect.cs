namespace Models
{
	[System.Serializable]
	public class MasterData_PassiveSkillEffect : master_passive_skill_effects_data
	{
	}
}
