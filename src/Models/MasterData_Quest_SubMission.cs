/*
 * A row of the quest sub missions table with no members beyond its columns.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_Quest_SubMission : master_quest_sub_missions_data
	{
	}
}
