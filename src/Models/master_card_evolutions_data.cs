/*
 * Reads one evolution row from a positional array, linking a base card id to its result card id.
 */
using System.Collections;
using System;

namespace Models
{
	[System.Serializable]
	public class master_card_evolutions_data : WebModelBase
	{
		public int evol_id { get; set; }
		public int base_card_id { get; set; }
		public int result_card_id { get; set; }

		public override void LoadData(ArrayList data)
		{
			if( data == null )
			{
				return;
			}

			// Only rows of exactly three items are read; other lengths leave the fields unchanged.
			if (data.Count != 3)
			{
				return;
			}

			this.evol_id = Convert.ToInt32(data[0]);
			this.base_card_id = Convert.ToInt32(data[1]);
			this.result_card_id = Convert.ToInt32(data[2]);
		}
	}
}
