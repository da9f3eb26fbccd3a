using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	/// <summary>
	/// One row of the stones table. It holds 2 columns read by position.
	/// </summary>
	[Serializable]
	public class master_stones_data : WebModelBase
	{
		public master_stones_data(){}
		public int stone_id{get;set;}
		public string name{get;set;}


		/// <summary>
		/// Ignores a null row or a row without exactly 2 columns.
		/// </summary>
		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=2)
				return;

			this.stone_id = Convert.ToInt32(data[0]);
			this.name = Convert.ToString(data[1]);
		}
	}
}
