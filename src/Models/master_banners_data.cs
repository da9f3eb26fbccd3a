/*
 * Reads one banner row from a positional array. It includes the open and close stamps as 64-bit
 * values and a per-row version.
 */
using System.Collections;
using System;

namespace Models
{
	[System.Serializable]
	public class master_banners_data : WebModelBase
	{
		public int id { get; set; }
		public int banner_type { get; set; }
		public int parameter_id { get; set; }
		public string image { get; set; }
		public string text { get; set; }
		public string url { get; set; }
		public int disp_area { get; set; }
		public int sort { get; set; }
		public long opened_at { get; set; }
		public long closed_at { get; set; }
		public int version { get; set; }

		public override void LoadData(ArrayList data)
		{
			if (data == null)
			{
				return;
			}

			// Only rows of exactly eleven items are read. Indexes 8 and 9 use ToInt64, so stamps
			// beyond the int range still fit.
			if (data.Count != 11)
			{
				return;
			}

			this.id = Convert.ToInt32(data[0]);
			this.banner_type = Convert.ToInt32(data[1]);
			this.parameter_id = Convert.ToInt32(data[2]);
			this.image = Convert.ToString(data[3]);
			this.text = Convert.ToString(data[4]);
			this.url = Convert.ToString(data[5]);
			this.disp_area = Convert.ToInt32(data[6]);
			this.sort = Convert.ToInt32(data[7]);
			this.opened_at = Convert.ToInt64(data[8]);
			this.closed_at = Convert.ToInt64(data[9]);
			this.version = Convert.ToInt32(data[10]);
		}
	}
}
