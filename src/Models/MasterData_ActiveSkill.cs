/*
 * One row of the active skills master table, adding no members.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_ActiveSkill : master_active_skills_data
	{
	}
}
