/*
 * Links a group_id to a drop_id, read in that order from a two-entry list; any other length leaves
 * both unchanged.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_drop_groups_data : WebModelBase
	{
		public master_drop_groups_data(){}
		public int group_id{get;set;}
		public int drop_id{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=2)
				return;

			this.group_id = Convert.ToInt32(data[0]);
			this.drop_id = Convert.ToInt32(data[1]);
		}
	}
}
