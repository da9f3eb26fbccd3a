/*
 * A row of the tickets table with no members beyond its columns.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_Ticket : master_tickets_data
	{
	}
}
