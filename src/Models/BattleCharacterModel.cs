using System;
using System.Collections.Generic;
using UnityEngine;

namespace Models
{
	/// <summary>
	/// A character in battle at a given level: Natural_* are the master stats at that level,
	/// Bonus_* what equipment adds on top.
	/// </summary>
	[Serializable]
	public abstract class BattleCharacterModel : WebModelBase
	{
		private int _level = 1;

		protected BattleCharacterModel() {}

		protected BattleCharacterModel(int level)
		{
			this._level = level;
		}

		public abstract int data_id { get; }
		public abstract int model_id { get; }
		public abstract int voice_id { get; }
		public abstract int drop_group_id { get; }
		public abstract bool is_boss { get; }

		public virtual MasterData_Card MasterCard { get { return null; } }
		public virtual MasterData_ActiveSkill ActiveSkill { get { return null; } }
		public virtual MasterData_PassiveSkill PassiveSkill { get { return null; } }
		public virtual List<MasterData_ActiveSkill> ActiveSkills { get { return new List<MasterData_ActiveSkill>(); } }
		public virtual List<MasterData_PassiveSkill> PassiveSkills { get { return new List<MasterData_PassiveSkill>(); } }

		protected abstract IBattleCharacterModel_Unleveled BaseData { get; }

		public int level
		{
			get { return this._level; }
			set
			{
				this._level = value;
				this.RefreshParameters();
			}
		}

		public int element_id { get { return this.BaseData != null ? this.BaseData.element_id : 0; } }

		public int Natural_HP { get; private set; }
		public int Natural_SP { get; private set; }
		public int Natural_ATK { get; private set; }
		public int Natural_DEF { get; private set; }

		public int Bonus_HP { get; set; }
		public int Bonus_SP { get; set; }
		public int Bonus_ATK { get; set; }
		public int Bonus_DEF { get; set; }

		public virtual int hp { get { return this.Natural_HP + this.Bonus_HP; } }
		public virtual int sp { get { return this.Natural_SP + this.Bonus_SP; } }
		public virtual int atk { get { return this.Natural_ATK + this.Bonus_ATK; } }
		public virtual int def { get { return this.Natural_DEF + this.Bonus_DEF; } }

		/// <summary>
		/// Recomputes the Natural_* stats from the master row for the current level; nothing
		/// changes while there is no row.
		/// </summary>
		public void RefreshParameters()
		{
			var data = this.BaseData;
			if (data == null) { return; }
			this.Natural_HP = GetLeveledValue(data.min_hp, data.max_hp, this._level, data.max_level);
			this.Natural_SP = GetLeveledValue(data.min_sp, data.max_sp, this._level, data.max_level);
			this.Natural_ATK = GetLeveledValue(data.min_atk, data.max_atk, this._level, data.max_level);
			this.Natural_DEF = GetLeveledValue(data.min_def, data.max_def, this._level, data.max_level);
		}

		/// <summary>
		/// Linear growth from min at level 1 to max at maxLevel, rounded down; the level is clamped to
		/// that range. Example: 100 to 200 over 11 levels gives 150 at level 6.
		/// </summary>
		public static int GetLeveledValue(int min, int max, int level, int maxLevel)
		{
			if (maxLevel <= 1) { return min; }
			int clamped = Mathf.Clamp(level, 1, maxLevel);
			return min + (int)((long)(max - min) * (clamped - 1) / (maxLevel - 1));
		}
	}
}
