/*
 * A row of the drop objects table with no members beyond its columns.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_DropObject : master_drop_objects_data
	{
	}
}
