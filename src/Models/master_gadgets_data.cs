/*
 * Holds one gadget row read positionally from a 21-entry list, with the name string at index 1 and
 * integers everywhere else. Stats follow the card layout: all minimums (hp, atk, def) come before
 * all maximums. After them come sp min and max, the added skill ids, price, point and experience
 * values, and two image ids.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_gadgets_data : WebModelBase
	{
		public master_gadgets_data(){}
		public int gadget_id{get;set;}
		public string gadget_name{get;set;}
		public int illust_id{get;set;}
		public int rarity_id{get;set;}
		public int level_type{get;set;}
		public int max_level{get;set;}
		public int min_hp{get;set;}
		public int min_atk{get;set;}
		public int min_def{get;set;}
		public int max_hp{get;set;}
		public int max_atk{get;set;}
		public int max_def{get;set;}
		public int min_sp{get;set;}
		public int max_sp{get;set;}
		public int add_passive_skill_id{get;set;}
		public int add_active_skill_id{get;set;}
		public int price{get;set;}
		public int hero_point{get;set;}
		public int material_exp{get;set;}
		public int fg_id{get;set;}
		public int bg_id{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			// Twenty-one entries are required, one per property. Adding a column means updating
			// this count together with the new index.
			if(data.Count!=21)
				return;

			this.gadget_id = Convert.ToInt32(data[0]);
			// This is the only text column; a number here is stored in its string form.
			this.gadget_name = Convert.ToString(data[1]);
			this.illust_id = Convert.ToInt32(data[2]);
			this.rarity_id = Convert.ToInt32(data[3]);
			this.level_type = Convert.ToInt32(data[4]);
			this.max_level = Convert.ToInt32(data[5]);
			this.min_hp = Convert.ToInt32(data[6]);
			this.min_atk = Convert.ToInt32(data[7]);
			this.min_def = Convert.ToInt32(data[8]);
			this.max_hp = Convert.ToInt32(data[9]);
			this.max_atk = Convert.ToInt32(data[10]);
			this.max_def = Convert.ToInt32(data[11]);
			this.min_sp = Convert.ToInt32(data[12]);
			this.max_sp = Convert.ToInt32(data[13]);
			this.add_passive_skill_id = Convert.ToInt32(data[14]);
			this.add_active_skill_id = Convert.ToInt32(data[15]);
			this.price = Convert.ToInt32(data[16]);
			this.hero_point = Convert.ToInt32(data[17]);
			this.material_exp = Convert.ToInt32(data[18]);
			this.fg_id = Convert.ToInt32(data[19]);
			this.bg_id = Convert.ToInt32(data[20]);
		}
	}
}
