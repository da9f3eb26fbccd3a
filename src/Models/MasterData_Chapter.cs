/*
 * A row of the chapters table with no members beyond its columns.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_Chapter : master_chapters_data
	{
	}
}
