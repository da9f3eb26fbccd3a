using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	/// <summary>
	/// One row of the quests table. It holds 16 columns read by position.
	/// </summary>
	[Serializable]
	public class master_quests_data : WebModelBase
	{
		public master_quests_data(){}
		public int quest_id{get;set;}
		public int chapter_id{get;set;}
		public string name{get;set;}
		public int level{get;set;}
		public int cost{get;set;}
		public int difficulty{get;set;}
		public int multi_type{get;set;}
		public int max_player{get;set;}
		public int multi_min_rank{get;set;}
		public int main_mission_id{get;set;}
		public int sub_mission_id_1{get;set;}
		public int sub_mission_id_2{get;set;}
		public int sub_mission_id_3{get;set;}
		public int unlock_quest_id{get;set;}
		public long opened_at{get;set;}
		public long closed_at{get;set;}


		/// <summary>
		/// Ignores a null row or a row without exactly 16 columns. The open and close times are read as 64-bit; 0 means no limit.
		/// </summary>
		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=16)
				return;

			this.quest_id = Convert.ToInt32(data[0]);
			this.chapter_id = Convert.ToInt32(data[1]);
			this.name = Convert.ToString(data[2]);
			this.level = Convert.ToInt32(data[3]);
			this.cost = Convert.ToInt32(data[4]);
			this.difficulty = Convert.ToInt32(data[5]);
			this.multi_type = Convert.ToInt32(data[6]);
			this.max_player = Convert.ToInt32(data[7]);
			this.multi_min_rank = Convert.ToInt32(data[8]);
			this.main_mission_id = Convert.ToInt32(data[9]);
			this.sub_mission_id_1 = Convert.ToInt32(data[10]);
			this.sub_mission_id_2 = Convert.ToInt32(data[11]);
			this.sub_mission_id_3 = Convert.ToInt32(data[12]);
			this.unlock_quest_id = Convert.ToInt32(data[13]);
			this.opened_at = Convert.ToInt64(data[14]);
			this.closed_at = Convert.ToInt64(data[15]);
		}
	}
}
