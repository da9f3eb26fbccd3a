/*
 * Holds one draw group entry of object type, object id, count and rate, read from a five-entry
 * list.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_gacha_draw_objects_data : WebModelBase
	{
		public master_gacha_draw_objects_data(){}
		public int draw_group_id{get;set;}
		public int object_type{get;set;}
		public int object_id{get;set;}
		public int num{get;set;}
		public int rate{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=5)
				return;

			this.draw_group_id = Convert.ToInt32(data[0]);
			this.object_type = Convert.ToInt32(data[1]);
			this.object_id = Convert.ToInt32(data[2]);
			this.num = Convert.ToInt32(data[3]);
			// rate is the last column here, whereas drop and lesson reward rows place rate before
			// object_type.
			this.rate = Convert.ToInt32(data[4]);
		}
	}
}
