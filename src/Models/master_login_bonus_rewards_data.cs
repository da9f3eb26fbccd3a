/*
 * Holds one login bonus reward row: bonus_id, day, continue_day, object_type, object_id and num,
 * read in that order from a six-entry list.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_login_bonus_rewards_data : WebModelBase
	{
		public master_login_bonus_rewards_data(){}
		public int bonus_id{get;set;}
		public int day{get;set;}
		public int continue_day{get;set;}
		public int object_type{get;set;}
		public int object_id{get;set;}
		public int num{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			// Any length other than six leaves every property at its previous value.
			if(data.Count!=6)
				return;

			this.bonus_id = Convert.ToInt32(data[0]);
			this.day = Convert.ToInt32(data[1]);
			this.continue_day = Convert.ToInt32(data[2]);
			this.object_type = Convert.ToInt32(data[3]);
			this.object_id = Convert.ToInt32(data[4]);
			this.num = Convert.ToInt32(data[5]);
		}
	}
}
