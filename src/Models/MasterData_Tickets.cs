/*
 * The tickets table, exposing its rows and finding a ticket by id.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The tickets master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Tickets : MasterDataCached<MasterData_Tickets, MasterData_Ticket>
	{
		protected override string DataName { get { return "tickets"; } }

		public List<MasterData_Ticket> Tickets { get { return this.Datas; } }

		public MasterData_Ticket GetMasterData_Ticket(int ticketId)
		{
			// Linear search: returns the first row with that ticket_id, or null when none matches.
			return this.Datas.Find(x => x.ticket_id == ticketId);
		}
	}
}
