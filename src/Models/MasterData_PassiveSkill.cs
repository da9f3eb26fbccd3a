using System.Collections.Generic;

namespace Models
{
	[System.Serializable]
	public class MasterData_PassiveSkill : master_passive_skills_data
	{
		/// <summary>
		/// Every effect row of this skill's effect group, in table order.
		/// </summary>
		public List<MasterData_PassiveSkillEffect> SkillEffects
		{
			get { return MonoSingleton<WebModelData>.GetInstance.MasterData.PassiveSkillEffects.Effects.FindAll(x => x.effect_id == this.effect_id); }
		}
	}
}
