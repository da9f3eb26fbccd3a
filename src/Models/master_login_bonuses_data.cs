/*
 * Holds one login bonus row of id, kind, name and event_id, read from a four-entry list.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_login_bonuses_data : WebModelBase
	{
		public master_login_bonuses_data(){}
		public int bonus_id{get;set;}
		public int kind{get;set;}
		public string name{get;set;}
		public int event_id{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=4)
				return;

			this.bonus_id = Convert.ToInt32(data[0]);
			this.kind = Convert.ToInt32(data[1]);
			// name is the only text column, at index 2.
			this.name = Convert.ToString(data[2]);
			this.event_id = Convert.ToInt32(data[3]);
		}
	}
}
