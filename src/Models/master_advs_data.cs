/*
 * Reads one adventure row of id, chapter id, name and sort order from a positional array.
 */
using System.Collections;

namespace Models
{
	[System.Serializable]
	public class master_advs_data : WebModelBase
	{
		public int adv_id { get; set; }
		public int chapter_id { get; set; }
		public string name { get; set; }
		public int sort { get; set; }

		public override void LoadData(ArrayList data)
		{
			if( data == null )
			{
				return;
			}

			// Only rows of exactly four items are read; other lengths leave the fields unchanged.
			if (data.Count != 4)
			{
				return;
			}

			this.adv_id = System.Convert.ToInt32(data[0]);
			this.chapter_id = System.Convert.ToInt32(data[1]);
			this.name = System.Convert.ToString(data[2]);
			this.sort = System.Convert.ToInt32(data[3]);
		}
	}
}
