/*
 * Reads one rarity row of rarity id, star count and evolution cost from a positional array.
 */
using System.Collections;
using System;

namespace Models
{
	[System.Serializable]
	public class master_card_rarities_data : WebModelBase
	{
		public int rarity_id { get; set; }
		public int star_num { get; set; }
		public int evol_cost { get; set; }

		public override void LoadData(ArrayList data)
		{
			if (data == null)
			{
				return;
			}

			// Only rows of exactly three items are read; other lengths leave the fields unchanged.
			if (data.Count != 3)
			{
				return;
			}

			this.rarity_id = Convert.ToInt32(data[0]);
			this.star_num = Convert.ToInt32(data[1]);
			this.evol_cost = Convert.ToInt32(data[2]);
		}
	}
}
