using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	/// <summary>
	/// One row of the tickets table. It holds 3 columns read by position.
	/// </summary>
	[Serializable]
	public class master_tickets_data : WebModelBase
	{
		public master_tickets_data(){}
		public int ticket_id{get;set;}
		public string ticket_name{get;set;}
		public int lesson_id{get;set;}


		/// <summary>
		/// Ignores a null row or a row without exactly 3 columns.
		/// </summary>
		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=3)
				return;

			this.ticket_id = Convert.ToInt32(data[0]);
			this.ticket_name = Convert.ToString(data[1]);
			this.lesson_id = Convert.ToInt32(data[2]);
		}
	}
}
