/*
 * Holds one chapter row read from a seven-entry list, in which indexes 2 and 3 are strings and the
 * rest are ints.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_chapters_data : WebModelBase
	{
		public master_chapters_data(){}
		public int chapter_id{get;set;}
		public int area_id{get;set;}
		public string chapter_name{get;set;}
		public string description{get;set;}
		public int sort{get;set;}
		public int week_day{get;set;}
		public int banner_id{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			// A mismatched length returns before any assignment, so a short list cannot produce a
			// partly filled chapter.
			if(data.Count!=7)
				return;

			this.chapter_id = Convert.ToInt32(data[0]);
			this.area_id = Convert.ToInt32(data[1]);
			this.chapter_name = Convert.ToString(data[2]);
			this.description = Convert.ToString(data[3]);
			this.sort = Convert.ToInt32(data[4]);
			this.week_day = Convert.ToInt32(data[5]);
			this.banner_id = Convert.ToInt32(data[6]);
		}
	}
}
