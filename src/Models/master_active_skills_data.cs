/*
 * Reads one active skill row from a positional array, in a fixed order of id, name, ruby,
 * cooldown, sp cost, description, voice, icon and animation ids.
 */
using System.Collections;

namespace Models
{
	[System.Serializable]
	public class master_active_skills_data : WebModelBase
	{
		public int skill_id { get; set; }
		public string name { get; set; }
		public string ruby { get; set; }
		public int cooldown { get; set; }
		public int sp_cost { get; set; }
		public string description { get; set; }
		public int voice_id { get; set; }
		public int icon_id { get; set; }
		public int anim_id { get; set; }

		public override void LoadData(ArrayList data)
		{
			if( data == null )
			{
				return;
			}

			// Only rows of exactly nine items are read; other lengths leave every field as it was.
			// A non-numeric item in an integer slot throws.
			if (data.Count != 9)
			{
				return;
			}

			this.skill_id = System.Convert.ToInt32(data[0]);
			this.name = System.Convert.ToString(data[1]);
			this.ruby = System.Convert.ToString(data[2]);
			this.cooldown = System.Convert.ToInt32(data[3]);
			this.sp_cost = System.Convert.ToInt32(data[4]);
			this.description = System.Convert.ToString(data[5]);
			this.voice_id = System.Convert.ToInt32(data[6]);
			this.icon_id = System.Convert.ToInt32(data[7]);
			this.anim_id = System.Convert.ToInt32(data[8]);
		}
	}
}
