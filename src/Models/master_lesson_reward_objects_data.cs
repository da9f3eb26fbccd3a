/*
 * Holds one reward entry with a rate, object type, object id and count, read from a five-entry
 * list keyed by reward_id.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_lesson_reward_objects_data : WebModelBase
	{
		public master_lesson_reward_objects_data(){}
		public int reward_id{get;set;}
		public int rate{get;set;}
		public int object_type{get;set;}
		public int object_id{get;set;}
		public int num{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			// The list must have exactly five entries; a mismatch returns before any property
			// changes.
			if(data.Count!=5)
				return;

			this.reward_id = Convert.ToInt32(data[0]);
			this.rate = Convert.ToInt32(data[1]);
			this.object_type = Convert.ToInt32(data[2]);
			this.object_id = Convert.ToInt32(data[3]);
			this.num = Convert.ToInt32(data[4]);
		}
	}
}
