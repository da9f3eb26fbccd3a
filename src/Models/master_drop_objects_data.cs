/*
 * Holds one drop entry with its rate, object type, object id and count, read positionally from a
 * six-entry list.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_drop_objects_data : WebModelBase
	{
		public master_drop_objects_data(){}
		public int id{get;set;}
		public int drop_id{get;set;}
		public int rate{get;set;}
		public int object_type{get;set;}
		public int object_id{get;set;}
		public int num{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			// The list must have exactly six entries. A row missing any column, such as a
			// five-entry list, is ignored as a whole.
			if(data.Count!=6)
				return;

			this.id = Convert.ToInt32(data[0]);
			this.drop_id = Convert.ToInt32(data[1]);
			this.rate = Convert.ToInt32(data[2]);
			this.object_type = Convert.ToInt32(data[3]);
			this.object_id = Convert.ToInt32(data[4]);
			this.num = Convert.ToInt32(data[5]);
		}
	}
}
