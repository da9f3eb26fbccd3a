/*
 * A row of the stones table with no members beyond its columns.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_Stone : master_stones_data
	{
	}
}
