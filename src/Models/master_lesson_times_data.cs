/*
 * Holds one lesson time row giving lesson_time and character_exp for a lesson_id, read from a
 * four-entry list.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_lesson_times_data : WebModelBase
	{
		public master_lesson_times_data(){}
		public int lesson_time_id{get;set;}
		public int lesson_id{get;set;}
		public int lesson_time{get;set;}
		public int character_exp{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			// Other lengths return early with all four properties untouched.
			if(data.Count!=4)
				return;

			this.lesson_time_id = Convert.ToInt32(data[0]);
			this.lesson_id = Convert.ToInt32(data[1]);
			this.lesson_time = Convert.ToInt32(data[2]);
			this.character_exp = Convert.ToInt32(data[3]);
		}
	}
}
