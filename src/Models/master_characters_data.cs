/*
 * Holds one character row read from a five-entry list: three integer columns followed by two text
 * columns.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	[Serializable]
	public class master_characters_data : WebModelBase
	{
		public master_characters_data(){}
		public int character_id{get;set;}
		public int default_model_id{get;set;}
		public int view_flg{get;set;}
		public string name{get;set;}
		public string name_ruby{get;set;}


		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=5)
				return;

			// Assignment follows list order, so a conversion that throws at one index leaves the
			// later properties unchanged.
			this.character_id = Convert.ToInt32(data[0]);
			this.default_model_id = Convert.ToInt32(data[1]);
			this.view_flg = Convert.ToInt32(data[2]);
			this.name = Convert.ToString(data[3]);
			this.name_ruby = Convert.ToString(data[4]);
		}
	}
}
