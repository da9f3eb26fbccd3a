/*
 * Holds a gacha id, a rarity id and nine numbered movie rates, all integers read from an
 * eleven-entry list.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_gacha_effects_data : WebModelBase
	{
		public master_gacha_effects_data(){}
		public int gacha_id{get;set;}
		public int rarity_id{get;set;}
		public int movie1_rate{get;set;}
		public int movie2_rate{get;set;}
		public int movie3_rate{get;set;}
		public int movie4_rate{get;set;}
		public int movie5_rate{get;set;}
		public int movie6_rate{get;set;}
		public int movie7_rate{get;set;}
		public int movie8_rate{get;set;}
		public int movie9_rate{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			// Eleven entries are needed: two keys plus the nine rates. A list with only eight
			// rates is ignored.
			if(data.Count!=11)
				return;

			this.gacha_id = Convert.ToInt32(data[0]);
			this.rarity_id = Convert.ToInt32(data[1]);
			// Rate n comes from index n + 1, so movie1_rate reads index 2 and movie9_rate reads
			// index 10.
			this.movie1_rate = Convert.ToInt32(data[2]);
			this.movie2_rate = Convert.ToInt32(data[3]);
			this.movie3_rate = Convert.ToInt32(data[4]);
			this.movie4_rate = Convert.ToInt32(data[5]);
			this.movie5_rate = Convert.ToInt32(data[6]);
			this.movie6_rate = Convert.ToInt32(data[7]);
			this.movie7_rate = Convert.ToInt32(data[8]);
			this.movie8_rate = Convert.ToInt32(data[9]);
			this.movie9_rate = Convert.ToInt32(data[10]);
		}
	}
}
