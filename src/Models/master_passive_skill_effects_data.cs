/*
 * Holds one passive skill effect row of id, type, value and tick: four integers read from a
 * four-entry list.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_passive_skill_effects_data : WebModelBase
	{
		public master_passive_skill_effects_data(){}
		public int effect_id{get;set;}
		public int effect_type{get;set;}
		public int effect_value{get;set;}
		public int effect_tick{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			// A different length skips the whole row without an error.
			if(data.Count!=4)
				return;

			this.effect_id = Convert.ToInt32(data[0]);
			this.effect_type = Convert.ToInt32(data[1]);
			this.effect_value = Convert.ToInt32(data[2]);
			this.effect_tick = Convert.ToInt32(data[3]);
		}
	}
}
