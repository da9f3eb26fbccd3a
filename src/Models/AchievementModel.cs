/*
 * Maps an achievement reference to its display text in the master data. The reference is an id
 * plus a type choosing between the achievement table and the conjunction table. Reset overwrites
 * both values so the same instance can be reused.
 */
namespace Models
{
	/// <summary>
	/// 実績とアイテム再使用による取得実績を示す
	/// </summary>
	public class AchievementModel : WebModelBase
	{
		public enum AchievementType
		{
			Achievement,
			Conjunction,
		}

		public AchievementType achievementType;
		public int id;

		public string achievement
		{
			get
			{
				var text = string.Empty;
				// Ids of zero or below, an id missing from the chosen master table, or a type
				// other than the two listed all give an empty string. The lookup runs again on
				// every get and nothing is cached.
				if (this.id > 0)
				{
					if (this.achievementType == AchievementType.Achievement)
					{
						MasterData_Achievement masterAchievement = MonoSingleton<WebModelData>.GetInstance.MasterData.Achievements.GetAchievementFromID(this.id);
						if (masterAchievement != null)
						{
							text = masterAchievement.achievement;
						}
					}
					else if (this.achievementType == AchievementType.Conjunction)
					{
						MasterData_Achievement_Conjunction masterConjunctionAchievement = MonoSingleton<WebModelData>.GetInstance.MasterData.Achievement_Conjunctions.GetConjunctionFromID(this.id);
						if (masterConjunctionAchievement != null)
						{
							text = masterConjunctionAchievement.conjunction;
						}
					}
				}
				return text;
			}
		}

		public void Reset(int id, AchievementType type)
		{
			this.id = id;
			this.achievementType = type;
		}
	}
}
