/*
 * A row of the drop groups table with no members beyond its columns.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_DropGroup : master_drop_groups_data
	{
	}
}
