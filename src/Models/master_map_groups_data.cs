/*
 * Holds one map entry for a quest, with its sort order, map id, boss flag and two BGM ids, read
 * from a six-entry list.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_map_groups_data : WebModelBase
	{
		public master_map_groups_data(){}
		public int quest_id{get;set;}
		public int sort{get;set;}
		public string map_id{get;set;}
		public int boss_flg{get;set;}
		public int normal_bgm_id{get;set;}
		public int boss_bgm_id{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=6)
				return;

			this.quest_id = Convert.ToInt32(data[0]);
			this.sort = Convert.ToInt32(data[1]);
			// map_id is read as text rather than an integer, so ids that are not numbers load
			// unchanged.
			this.map_id = Convert.ToString(data[2]);
			this.boss_flg = Convert.ToInt32(data[3]);
			this.normal_bgm_id = Convert.ToInt32(data[4]);
			this.boss_bgm_id = Convert.ToInt32(data[5]);
		}
	}
}
