/*
 * One row of the achievement conjunctions master table, adding no members.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_Achievement_Conjunction : master_achievement_conjunctions_data
	{
	}
}
