using UnityEngine;
using System.Collections;
using System;

namespace Models
{
	/// <summary>
	/// One row of the versions table. It holds 2 columns read by position.
	/// </summary>
	[Serializable]
	public class master_versions_data : WebModelBase
	{
		public master_versions_data(){}
		public string name{get;set;}
		public int version{get;set;}


		/// <summary>
		/// Ignores a null row or a row without exactly 2 columns. name is a table name, version the version of its contents.
		/// </summary>
		public override void LoadData (System.Collections.ArrayList data)
		{
			if(data==null)
				return;

			if(data.Count!=2)
				return;

			this.name = Convert.ToString(data[0]);
			this.version = Convert.ToInt32(data[1]);
		}
	}
}
