/*
 * Links a lesson_time_id to a reward_id under its own id, read in that order from a three-entry
 * list; any other length is skipped.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_lesson_reward_groups_data : WebModelBase
	{
		public master_lesson_reward_groups_data(){}
		public int id{get;set;}
		public int lesson_time_id{get;set;}
		public int reward_id{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=3)
				return;

			this.id = Convert.ToInt32(data[0]);
			this.lesson_time_id = Convert.ToInt32(data[1]);
			this.reward_id = Convert.ToInt32(data[2]);
		}
	}
}
