/*
 * Reads one conjunction row, id then text, from a positional array.
 */
using System.Collections;

namespace Models
{
	[System.Serializable]
	public class master_achievement_conjunctions_data : WebModelBase
	{
		public int conjunction_id { get; set; }
		public string conjunction { get; set; }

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

			this.conjunction_id = System.Convert.ToInt32(data[0]);
			this.conjunction = System.Convert.ToString(data[1]);
		}
	}
}
