/*
 * Holds one row keyed by evol_id, read as evol_id, object_type, object_id, num and required_luck
 * from a five-entry list.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_gadget_evol_materials_data : WebModelBase
	{
		public master_gadget_evol_materials_data(){}
		public int evol_id{get;set;}
		public int object_type{get;set;}
		public int object_id{get;set;}
		public int num{get;set;}
		public int required_luck{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			// The list must have exactly five entries; otherwise the method returns early and
			// assigns nothing.
			if(data.Count!=5)
				return;

			this.evol_id = Convert.ToInt32(data[0]);
			this.object_type = Convert.ToInt32(data[1]);
			this.object_id = Convert.ToInt32(data[2]);
			this.num = Convert.ToInt32(data[3]);
			this.required_luck = Convert.ToInt32(data[4]);
		}
	}
}
