/*
 * Holds one bonus row keyed by bonus_id, read from a four-entry list as bonus_id, object_type,
 * object_id and num.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_gacha_bonuses_data : WebModelBase
	{
		public master_gacha_bonuses_data(){}
		public int bonus_id{get;set;}
		public int object_type{get;set;}
		public int object_id{get;set;}
		public int num{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			// Other lengths are ignored without an error.
			if(data.Count!=4)
				return;

			this.bonus_id = Convert.ToInt32(data[0]);
			this.object_type = Convert.ToInt32(data[1]);
			this.object_id = Convert.ToInt32(data[2]);
			this.num = Convert.ToInt32(data[3]);
		}
	}
}
