using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	/// <summary>
	/// One row of the passive skills table. It holds 4 columns read by position.
	/// </summary>
	[Serializable]
	public class master_passive_skills_data : WebModelBase
	{
		public master_passive_skills_data(){}
		public int skill_id{get;set;}
		public string name{get;set;}
		public string description{get;set;}
		public int effect_id{get;set;}


		/// <summary>
		/// Ignores a null row or a row without exactly 4 columns. effect_id names the group of rows in the passive skill effects table.
		/// </summary>
		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=4)
				return;

			this.skill_id = Convert.ToInt32(data[0]);
			this.name = Convert.ToString(data[1]);
			this.description = Convert.ToString(data[2]);
			this.effect_id = Convert.ToInt32(data[3]);
		}
	}
}
