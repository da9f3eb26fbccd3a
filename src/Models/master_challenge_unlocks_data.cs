/*
 * Pairs a challenge_id with an unlock_challenge_id, both read from a two-entry list whose order
 * must match these properties.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_challenge_unlocks_data : WebModelBase
	{
		public master_challenge_unlocks_data(){}
		public int challenge_id{get;set;}
		public int unlock_challenge_id{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			// Rows with more or fewer than two entries are skipped silently.
			if(data.Count!=2)
				return;

			this.challenge_id = Convert.ToInt32(data[0]);
			this.unlock_challenge_id = Convert.ToInt32(data[1]);
		}
	}
}
