/*
 * Reads one level row of type, level and required exp from a positional array.
 */
using System.Collections;

namespace Models
{
	[System.Serializable]
	public class master_card_levels_data : WebModelBase
	{
		public int type { get; set; }
		public int level { get; set; }
		public int exp { get; set; }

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

			this.type = System.Convert.ToInt32(data[0]);
			this.level = System.Convert.ToInt32(data[1]);
			this.exp = System.Convert.ToInt32(data[2]);
		}
	}
}
