/*
 * Holds one enemy row of 17 integer columns read positionally from a list. The columns cover the
 * level cap, minimum and maximum stats, critical rate, poise, recovery timings, a drop group and a
 * voice id.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_enemies_data : WebModelBase
	{
		public master_enemies_data(){}
		public int enemy_id{get;set;}
		public int model_id{get;set;}
		public int element_id{get;set;}
		public int type_id{get;set;}
		public int max_level{get;set;}
		public int min_hp{get;set;}
		public int max_hp{get;set;}
		public int min_atk{get;set;}
		public int max_atk{get;set;}
		public int critical_rate{get;set;}
		public int min_def{get;set;}
		public int max_def{get;set;}
		public int poise{get;set;}
		public int recovery_time{get;set;}
		public int full_recovery_time{get;set;}
		public int drop_group_id{get;set;}
		public int voice_id{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			// Seventeen entries are required; a list of any other size returns without touching
			// the properties.
			if(data.Count!=17)
				return;

			this.enemy_id = Convert.ToInt32(data[0]);
			this.model_id = Convert.ToInt32(data[1]);
			this.element_id = Convert.ToInt32(data[2]);
			this.type_id = Convert.ToInt32(data[3]);
			this.max_level = Convert.ToInt32(data[4]);
			// Index 5 is min_hp and index 6 is max_hp, so each stat's min and max sit side by
			// side. Card and gadget rows differ: they list all minimums before the maximums.
			this.min_hp = Convert.ToInt32(data[5]);
			this.max_hp = Convert.ToInt32(data[6]);
			this.min_atk = Convert.ToInt32(data[7]);
			this.max_atk = Convert.ToInt32(data[8]);
			this.critical_rate = Convert.ToInt32(data[9]);
			this.min_def = Convert.ToInt32(data[10]);
			this.max_def = Convert.ToInt32(data[11]);
			this.poise = Convert.ToInt32(data[12]);
			this.recovery_time = Convert.ToInt32(data[13]);
			this.full_recovery_time = Convert.ToInt32(data[14]);
			this.drop_group_id = Convert.ToInt32(data[15]);
			this.voice_id = Convert.ToInt32(data[16]);
		}
	}
}
