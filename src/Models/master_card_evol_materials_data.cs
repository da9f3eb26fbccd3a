/*
 * Reads one evolution material row from a positional array: the evolution id, an object type and
 * id, a count and a required luck.
 */
using System.Collections;
using System;

namespace Models
{
	[System.Serializable]
	public class master_card_evol_materials_data : WebModelBase
	{
		public int evol_id { get; set; }
		public int object_type { get; set; }
		public int object_id { get; set; }
		public int num { get; set; }
		public int required_luck { get; set; }


		public override void LoadData(ArrayList data)
		{
			if (data == null)
			{
				return;
			}

			// Only rows of exactly five items are read; other lengths leave the fields unchanged.
			if (data.Count != 5)
			{
				return;
			}

			this.evol_id = Convert.ToInt32(data[0]);
			this.object_type = Convert.ToInt32(data[1]);
			this.object_id = Convert.ToInt32(data[2]);
			this.num = Convert.ToInt32(data[3]);
			this.required_luck = Convert.ToInt32(data[4]);
		}
	}
}
