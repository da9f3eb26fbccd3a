/*
 * Holds one challenge type row loaded from a four-entry list, and exposes a weekly flag derived
 * from reset_type.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_challenge_types_data : WebModelBase
	{
		public master_challenge_types_data(){}
		public int type_id{get;set;}
		public int unlock_type{get;set;}
		public int reset_type{get;set;}
		public int sort{get;set;}


		/// <summary>
		/// True only when reset_type is exactly 1. The default 0 of an unloaded instance, and every
		/// other value, reads as false; a row [3, 1, 1, 10] gives true.
		/// </summary>
		public bool IsWeekly {
			get {
				return this.reset_type == 1;
			}
		}

		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=4)
				return;

			this.type_id = Convert.ToInt32(data[0]);
			this.unlock_type = Convert.ToInt32(data[1]);
			this.reset_type = Convert.ToInt32(data[2]);
			this.sort = Convert.ToInt32(data[3]);
		}
	}
}
