/*
 * Holds one challenge row, loaded positionally from a nine-entry list that has two text columns
 * and one 64-bit column.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_challenges_data : WebModelBase
	{
		public master_challenges_data(){}
		public int challenge_id{get;set;}
		public int type_id{get;set;}
		public int sort{get;set;}
		public string name{get;set;}
		public string description{get;set;}
		public int value{get;set;}
		/// <summary>
		/// Kept as a long and read with Convert.ToInt64, so values beyond the int range load here
		/// where they would overflow the int columns.
		/// </summary>
		public long count{get;set;}
		public int reward_id{get;set;}
		public int event_id{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			// Exactly nine entries are required; otherwise nothing is assigned.
			if(data.Count!=9)
				return;

			this.challenge_id = Convert.ToInt32(data[0]);
			this.type_id = Convert.ToInt32(data[1]);
			this.sort = Convert.ToInt32(data[2]);
			this.name = Convert.ToString(data[3]);
			this.description = Convert.ToString(data[4]);
			this.value = Convert.ToInt32(data[5]);
			this.count = Convert.ToInt64(data[6]);
			this.reward_id = Convert.ToInt32(data[7]);
			this.event_id = Convert.ToInt32(data[8]);
		}
	}
}
