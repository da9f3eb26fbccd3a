/*
 * Holds one lesson row of id, name, type and teacher id, read from a four-entry list.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_lessons_data : WebModelBase
	{
		public master_lessons_data(){}
		public int lesson_id{get;set;}
		public string lesson_name{get;set;}
		public int lesson_type{get;set;}
		public int teacher_id{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=4)
				return;

			this.lesson_id = Convert.ToInt32(data[0]);
			// The name column is converted to text; the other three are integers.
			this.lesson_name = Convert.ToString(data[1]);
			this.lesson_type = Convert.ToInt32(data[2]);
			this.teacher_id = Convert.ToInt32(data[3]);
		}
	}
}
