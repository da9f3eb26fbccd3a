/*
 * Holds one level row with its required experience, four stat bonuses and a sub_card_num, all
 * integers read from a seven-entry list.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_characters_levels_data : WebModelBase
	{
		public master_characters_levels_data(){}
		public int level{get;set;}
		public int required_exp{get;set;}
		public int bonus_hp{get;set;}
		public int bonus_atk{get;set;}
		public int bonus_def{get;set;}
		public int bonus_sp{get;set;}
		public int sub_card_num{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=7)
				return;

			// Convert.ToInt32 turns a null entry into 0 and rounds a fractional number to the
			// nearest integer, ties to even, so 2.5 is stored as 2.
			this.level = Convert.ToInt32(data[0]);
			this.required_exp = Convert.ToInt32(data[1]);
			this.bonus_hp = Convert.ToInt32(data[2]);
			this.bonus_atk = Convert.ToInt32(data[3]);
			this.bonus_def = Convert.ToInt32(data[4]);
			this.bonus_sp = Convert.ToInt32(data[5]);
			this.sub_card_num = Convert.ToInt32(data[6]);
		}
	}
}
