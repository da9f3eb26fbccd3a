/*
 * Holds one comment text tied to a lesson_id, read from a three-entry list as comment_id,
 * lesson_id and comment; other lengths are ignored.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_lesson_comments_data : WebModelBase
	{
		public master_lesson_comments_data(){}
		public int comment_id{get;set;}
		public int lesson_id{get;set;}
		public string comment{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=3)
				return;

			this.comment_id = Convert.ToInt32(data[0]);
			this.lesson_id = Convert.ToInt32(data[1]);
			this.comment = Convert.ToString(data[2]);
		}
	}
}
