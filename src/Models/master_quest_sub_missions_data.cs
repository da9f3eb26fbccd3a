using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	/// <summary>
	/// One row of the quest sub missions table. It holds 5 columns read by position.
	/// </summary>
	[Serializable]
	public class master_quest_sub_missions_data : WebModelBase
	{
		public master_quest_sub_missions_data(){}
		public int sub_mission_id{get;set;}
		public int type{get;set;}
		public string name{get;set;}
		public int value1{get;set;}
		public int value2{get;set;}


		/// <summary>
		/// Ignores a null row or a row without exactly 5 columns.
		/// </summary>
		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=5)
				return;

			this.sub_mission_id = Convert.ToInt32(data[0]);
			this.type = Convert.ToInt32(data[1]);
			this.name = Convert.ToString(data[2]);
			this.value1 = Convert.ToInt32(data[3]);
			this.value2 = Convert.ToInt32(data[4]);
		}
	}
}
