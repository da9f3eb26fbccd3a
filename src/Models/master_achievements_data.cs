/*
 * Reads one achievement row, id then text, from a positional array.
 */
using System.Collections;

namespace Models
{
	[System.Serializable]
	public class master_achievements_data : WebModelBase
	{
		public int achievement_id { get; set; }
		public string achievement { get; set; }

		public override void LoadData(ArrayList data)
		{
			if (data == null)
			{
				return;
			}

			// Rows that are null or not exactly two items long are ignored, and the fields keep
			// their current values.
			if (data.Count != 2)
			{
				return;
			}

			this.achievement_id = System.Convert.ToInt32(data[0]);
			this.achievement = System.Convert.ToString(data[1]);
		}
	}
}
