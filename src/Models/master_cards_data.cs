/*
 * Holds one card row of master data, filled only through LoadData from a positional list of
 * exactly 36 entries. Each entry is converted and stored in the property declared at the same
 * position; card_name and card_alias are strings and the rest are ints. A new instance keeps its
 * numbers at 0 and its strings null until a load succeeds.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_cards_data : WebModelBase
	{
		public master_cards_data(){}
		public int card_id{get;set;}
		public int character_id{get;set;}
		public int group_id{get;set;}
		public int model_id{get;set;}
		public int illust_id{get;set;}
		public string card_name{get;set;}
		public string card_alias{get;set;}
		public int rarity_id{get;set;}
		public int element_id{get;set;}
		public int max_luck{get;set;}
		public int type_id{get;set;}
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
		public int critical_rate{get;set;}
		public int poise{get;set;}
		public int recovery_time{get;set;}
		public int full_recovery_time{get;set;}
		public int passive_skill_id_1{get;set;}
		public int active_skill_id{get;set;}
		public int sealed_active_skill_id_1{get;set;}
		public int sealed_active_skill_id_2{get;set;}
		public int price{get;set;}
		public int hero_point{get;set;}
		public int material_exp{get;set;}
		public int pic_flg{get;set;}
		public int fg_id{get;set;}
		public int bg_id{get;set;}
		public int action_id{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			// A null list returns at once, and the instance keeps its current values.
			if(data==null)
				return;

			// Any count other than 36 also returns silently. Adding a column means raising this
			// number and appending an index together; otherwise every row is skipped.
			if(data.Count!=36)
				return;

			// Assignments run in list order. If one conversion throws, for example Convert.ToInt32
			// on non-numeric text, the earlier properties are already overwritten and the later
			// ones keep their old values.
			this.card_id = Convert.ToInt32(data[0]);
			this.character_id = Convert.ToInt32(data[1]);
			this.group_id = Convert.ToInt32(data[2]);
			this.model_id = Convert.ToInt32(data[3]);
			this.illust_id = Convert.ToInt32(data[4]);
			this.card_name = Convert.ToString(data[5]);
			this.card_alias = Convert.ToString(data[6]);
			this.rarity_id = Convert.ToInt32(data[7]);
			this.element_id = Convert.ToInt32(data[8]);
			this.max_luck = Convert.ToInt32(data[9]);
			this.type_id = Convert.ToInt32(data[10]);
			this.level_type = Convert.ToInt32(data[11]);
			this.max_level = Convert.ToInt32(data[12]);
			// Indexes 13 to 18 hold all three minimums before the three maximums, in the order hp,
			// atk, def within each group.
			this.min_hp = Convert.ToInt32(data[13]);
			this.min_atk = Convert.ToInt32(data[14]);
			this.min_def = Convert.ToInt32(data[15]);
			this.max_hp = Convert.ToInt32(data[16]);
			this.max_atk = Convert.ToInt32(data[17]);
			this.max_def = Convert.ToInt32(data[18]);
			this.min_sp = Convert.ToInt32(data[19]);
			this.max_sp = Convert.ToInt32(data[20]);
			this.critical_rate = Convert.ToInt32(data[21]);
			this.poise = Convert.ToInt32(data[22]);
			this.recovery_time = Convert.ToInt32(data[23]);
			this.full_recovery_time = Convert.ToInt32(data[24]);
			this.passive_skill_id_1 = Convert.ToInt32(data[25]);
			this.active_skill_id = Convert.ToInt32(data[26]);
			this.sealed_active_skill_id_1 = Convert.ToInt32(data[27]);
			this.sealed_active_skill_id_2 = Convert.ToInt32(data[28]);
			this.price = Convert.ToInt32(data[29]);
			this.hero_point = Convert.ToInt32(data[30]);
			this.material_exp = Convert.ToInt32(data[31]);
			this.pic_flg = Convert.ToInt32(data[32]);
			this.fg_id = Convert.ToInt32(data[33]);
			this.bg_id = Convert.ToInt32(data[34]);
			this.action_id = Convert.ToInt32(data[35]);
		}
	}
}
