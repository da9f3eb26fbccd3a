/*
 * Holds one row keyed by gacha_id, read as gacha_id, draw_count, consume_num, bonus_id and
 * spec_num from a five-entry list.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_gacha_prices_data : WebModelBase
	{
		public master_gacha_prices_data(){}
		public int gacha_id{get;set;}
		public int draw_count{get;set;}
		public int consume_num{get;set;}
		public int bonus_id{get;set;}
		public int spec_num{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			// A list whose length is not five is skipped, leaving earlier values in place.
			if(data.Count!=5)
				return;

			this.gacha_id = Convert.ToInt32(data[0]);
			this.draw_count = Convert.ToInt32(data[1]);
			this.consume_num = Convert.ToInt32(data[2]);
			this.bonus_id = Convert.ToInt32(data[3]);
			this.spec_num = Convert.ToInt32(data[4]);
		}
	}
}
