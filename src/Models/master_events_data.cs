/*
 * Holds one event row read from a seven-entry list, with three 64-bit time columns and two text
 * columns.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_events_data : WebModelBase
	{
		public master_events_data(){}
		public int event_id{get;set;}
		public int type{get;set;}
		public string name{get;set;}
		public long opened_at{get;set;}
		public long closed_at{get;set;}
		public string bgm_id{get;set;}
		public long delete_at{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=7)
				return;

			this.event_id = Convert.ToInt32(data[0]);
			this.type = Convert.ToInt32(data[1]);
			this.name = Convert.ToString(data[2]);
			this.opened_at = Convert.ToInt64(data[3]);
			this.closed_at = Convert.ToInt64(data[4]);
			// bgm_id is read as a string here, unlike the integer BGM ids of the map group rows.
			this.bgm_id = Convert.ToString(data[5]);
			this.delete_at = Convert.ToInt64(data[6]);
		}
	}
}
