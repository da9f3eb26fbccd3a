/*
 * Reads one card action row from a positional array: an action id followed by four integer flags.
 */
using System.Collections;
using System;

namespace Models
{
	[System.Serializable]
	public class master_card_actions_data : WebModelBase
	{
		public int action_id { get; set; }
		public int def_flg { get; set; }
		public int ddg_flg { get; set; }
		public int chg_flg { get; set; }
		public int swipe_act_flg { get; set; }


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

			this.action_id = Convert.ToInt32(data[0]);
			this.def_flg = Convert.ToInt32(data[1]);
			this.ddg_flg = Convert.ToInt32(data[2]);
			this.chg_flg = Convert.ToInt32(data[3]);
			this.swipe_act_flg = Convert.ToInt32(data[4]);
		}
	}
}
