/*
 * Holds one gacha row of seven integers and a description string, read from an eight-entry list.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_gachas_data : WebModelBase
	{
		public master_gachas_data(){}
		public int gacha_id{get;set;}
		public int type{get;set;}
		public int consume_item_id{get;set;}
		public int sort{get;set;}
		public int draw_group_id{get;set;}
		public string description{get;set;}
		public int draw_type{get;set;}
		public int banner_id{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=8)
				return;

			this.gacha_id = Convert.ToInt32(data[0]);
			this.type = Convert.ToInt32(data[1]);
			this.consume_item_id = Convert.ToInt32(data[2]);
			this.sort = Convert.ToInt32(data[3]);
			this.draw_group_id = Convert.ToInt32(data[4]);
			// The description sits at index 5 between integer columns. If the list is shifted by
			// one, the integer conversions meet text and throw, or a number is stored as the
			// description.
			this.description = Convert.ToString(data[5]);
			this.draw_type = Convert.ToInt32(data[6]);
			this.banner_id = Convert.ToInt32(data[7]);
		}
	}
}
