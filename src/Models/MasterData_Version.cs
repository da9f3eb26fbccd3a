/*
 * A row of the versions table with no members beyond its columns.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_Version : master_versions_data
	{
	}
}
