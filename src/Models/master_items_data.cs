/*
 * Holds one item row read from a six-entry list, with max_count as the only 64-bit column.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_items_data : WebModelBase
	{
		public master_items_data(){}
		public int item_id{get;set;}
		public string name{get;set;}
		public int item_type{get;set;}
		public int value{get;set;}
		public long max_count{get;set;}
		public int event_id{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=6)
				return;

			this.item_id = Convert.ToInt32(data[0]);
			this.name = Convert.ToString(data[1]);
			this.item_type = Convert.ToInt32(data[2]);
			this.value = Convert.ToInt32(data[3]);
			// max_count uses Convert.ToInt64, so a limit above int.MaxValue loads without
			// overflow.
			this.max_count = Convert.ToInt64(data[4]);
			this.event_id = Convert.ToInt32(data[5]);
		}
	}
}
