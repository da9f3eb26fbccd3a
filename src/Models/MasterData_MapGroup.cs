/*
 * A row of the map groups table with no members beyond its columns.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_MapGroup : master_map_groups_data
	{
	}
}
