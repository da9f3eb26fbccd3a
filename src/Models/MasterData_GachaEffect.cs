using System.Collections.Generic;

namespace Models
{
	[System.Serializable]
	public class MasterData_GachaEffect : master_gacha_effects_data
	{
		/// <summary>
		/// Pattern id (0 to 8, from movie1_rate to movie9_rate) to its weight; patterns of weight 0
		/// are left out.
		/// </summary>
		public Dictionary<int, int> RateDict
		{
			get
			{
				int[] rates = { movie1_rate, movie2_rate, movie3_rate, movie4_rate, movie5_rate, movie6_rate, movie7_rate, movie8_rate, movie9_rate };
				var dict = new Dictionary<int, int>();
				for (int i = 0; i < rates.Length; ++i)
				{
					if (rates[i] > 0)
					{
						dict.Add(i, rates[i]);
					}
				}
				return dict;
			}
		}
	}
}
