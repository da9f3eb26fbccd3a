/*
 * Maps an evol_id to a base_gadget_id and a result_gadget_id, read in that order from a
 * three-entry list; other lengths are ignored.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_gadget_evolutions_data : WebModelBase
	{
		public master_gadget_evolutions_data(){}
		public int evol_id{get;set;}
		public int base_gadget_id{get;set;}
		public int result_gadget_id{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=3)
				return;

			this.evol_id = Convert.ToInt32(data[0]);
			this.base_gadget_id = Convert.ToInt32(data[1]);
			this.result_gadget_id = Convert.ToInt32(data[2]);
		}
	}
}
