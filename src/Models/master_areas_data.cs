/*
 * Reads one area row from a positional array. The bgm id is kept as a string while the other ids
 * are integers.
 */
using System.Collections;

namespace Models
{
	[System.Serializable]
	public class master_areas_data : WebModelBase
	{
		public int area_id { get; set; }
		public int area_type { get; set; }
		public int sort { get; set; }
		public int lock_type { get; set; }
		public int bg_id { get; set; }
		public string bgm_id { get; set; }
		public string name { get; set; }
		public int event_id { get; set; }

		public override void LoadData(ArrayList data)
		{
			if( data == null )
			{
				return;
			}

			// Only rows of exactly eight items are read. The field order must match the server
			// column order, because index 5 is read as a string and the rest are read as numbers.
			if (data.Count != 8)
			{
				return;
			}

			this.area_id = System.Convert.ToInt32(data[0]);
			this.area_type = System.Convert.ToInt32(data[1]);
			this.sort = System.Convert.ToInt32(data[2]);
			this.lock_type = System.Convert.ToInt32(data[3]);
			this.bg_id = System.Convert.ToInt32(data[4]);
			this.bgm_id = System.Convert.ToString(data[5]);
			this.name = System.Convert.ToString(data[6]);
			this.event_id = System.Convert.ToInt32(data[7]);
		}
	}
}
