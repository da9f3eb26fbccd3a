/*
 * One row of the achievements master table, adding no members.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_Achievement : master_achievements_data
	{
	}
}
