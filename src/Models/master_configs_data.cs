/*
 * Holds one named config value with an opening and a closing time, read from a four-entry list.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_configs_data : WebModelBase
	{
		public master_configs_data(){}
		public string name{get;set;}
		public string value{get;set;}
		public long opened_at{get;set;}
		public long closed_at{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=4)
				return;

			this.name = Convert.ToString(data[0]);
			// The value column is kept as text even when the list holds a number, so 15 becomes
			// "15".
			this.value = Convert.ToString(data[1]);
			this.opened_at = Convert.ToInt64(data[2]);
			this.closed_at = Convert.ToInt64(data[3]);
		}
	}
}
