/*
 * A row of the cards master table that resolves its active skill, passive skill and rarity ids by
 * searching the shared master data on every read, and builds texture paths from its art ids.
 */
namespace Models
{
	[System.Serializable]
	public class MasterData_Card : master_cards_data, IBattleCharacterModel_Unleveled
	{
		public MasterData_ActiveSkill ActiveSkill
		{
			get { return MonoSingleton<WebModelData>.GetInstance.MasterData.ActiveSkills.GetActiveSkillForID(this.active_skill_id); }
		}

		public MasterData_PassiveSkill PassiveSkill
		{
			// Only passive_skill_id_1 is looked up; the result is null when no skill row has that
			// id.
			get { return MonoSingleton<WebModelData>.GetInstance.MasterData.PassiveSkills.GetPassiveSkillForID(this.passive_skill_id_1); }
		}

		public MasterData_CardRarity Rarity
		{
			get { return MonoSingleton<WebModelData>.GetInstance.MasterData.CardRarities.GetRarityForRarityID(this.rarity_id); }
		}

		public string IllustrationPath
		{
			// The id is padded to four digits, so illust_id 7 gives card_0007.
			get { return string.Format("Textures/CardIllustrations/card_{0:0000}", this.illust_id); }
		}

		public string CardBackgroundPath
		{
			get { return string.Format("Textures/CardBackgrounds/background{0:00}", this.bg_id); }
		}

		public string CardForegroundPath
		{
			get { return string.Format("Textures/CardForegrounds/foreground{0:00}", this.fg_id); }
		}
	}
}
