/*
 * Gives a gadget's stat bonuses at its level, using the same linear growth as battle characters
 * but the gadget's own max_level. A null gadget adds 0 to each stat and brings no skill. The
 * passive skill is looked up in the master table on every read.
 */
namespace Models
{
	/// <summary>
	/// A gadget at a level, as worn by a card: the stats it adds and the passive skill it brings.
	/// </summary>
	public class GadgetDataModel
	{
		public GadgetDataModel(MasterData_Gadget gadget, int level)
		{
			this.Gadget = gadget;
			this.level = level;
		}

		public MasterData_Gadget Gadget { get; private set; }
		public int level { get; private set; }

		public int Natural_HP { get { return this.Gadget == null ? 0 : this.GetLeveledValue(this.Gadget.min_hp, this.Gadget.max_hp); } }
		public int Natural_SP { get { return this.Gadget == null ? 0 : this.GetLeveledValue(this.Gadget.min_sp, this.Gadget.max_sp); } }
		public int Natural_ATK { get { return this.Gadget == null ? 0 : this.GetLeveledValue(this.Gadget.min_atk, this.Gadget.max_atk); } }
		public int Natural_DEF { get { return this.Gadget == null ? 0 : this.GetLeveledValue(this.Gadget.min_def, this.Gadget.max_def); } }

		public MasterData_PassiveSkill PassiveSkill
		{
			get
			{
				// An id of 0 or below means no skill, so null is returned without a lookup.
				if (this.Gadget == null || this.Gadget.add_passive_skill_id <= 0) { return null; }
				return MonoSingleton<WebModelData>.GetInstance.MasterData.PassiveSkills.GetPassiveSkillForID(this.Gadget.add_passive_skill_id);
			}
		}

		private int GetLeveledValue(int min, int max)
		{
			// Example: atk 10 to 30 with max_level 5 at level 3 gives 10 + 20 × 2 / 4 = 20.
			return BattleCharacterModel.GetLeveledValue(min, max, this.level, this.Gadget.max_level);
		}
	}
}
