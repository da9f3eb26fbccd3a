using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	/// <summary>
	/// One row of the quest campaigns table. It holds 6 columns read by position.
	/// </summary>
	[Serializable]
	public class master_quest_campaigns_data : WebModelBase
	{
		public master_quest_campaigns_data(){}
		public int campaign_id{get;set;}
		public int quest_id{get;set;}
		public int type{get;set;}
		public int val{get;set;}
		public long opened_at{get;set;}
		public long closed_at{get;set;}


		/// <summary>
		/// Ignores a null row or a row without exactly 6 columns. The open and close times are read as 64-bit.
		/// </summary>
		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=6)
				return;

			this.campaign_id = Convert.ToInt32(data[0]);
			this.quest_id = Convert.ToInt32(data[1]);
			this.type = Convert.ToInt32(data[2]);
			this.val = Convert.ToInt32(data[3]);
			this.opened_at = Convert.ToInt64(data[4]);
			this.closed_at = Convert.ToInt64(data[5]);
		}
	}
}
