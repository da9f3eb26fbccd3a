/*
 * Wraps a master enemy row as a battle character. Ids, voice, drop group and the boss flag are
 * read straight from the row, and the row also serves as the base data that the level's stats are
 * computed from.
 */
namespace Models
{
	/// <summary>
	/// An enemy in battle at the level of its quest.
	/// </summary>
	public class EnemyCharacterModel : BattleCharacterModel
	{
		private MasterData_Enemy _enemy;

		public EnemyCharacterModel(MasterData_Enemy enemy, int level) : base(level)
		{
			this._enemy = enemy;
			// The base constructor only stores the level, and BaseData is null until _enemy is
			// set, so the stats must be computed here.
			this.RefreshParameters();
		}

		public MasterData_Enemy Enemy { get { return this._enemy; } }

		public override int data_id { get { return this._enemy.enemy_id; } }
		public override int model_id { get { return this._enemy.model_id; } }
		public override int voice_id { get { return this._enemy.voice_id; } }
		public override int drop_group_id { get { return this._enemy.drop_group_id; } }
		/// <summary>
		/// Only the type_id equal to the BossTypeID constant counts as a boss.
		/// </summary>
		public override bool is_boss { get { return this._enemy.type_id == MasterData_Enemy.BossTypeID; } }

		protected override IBattleCharacterModel_Unleveled BaseData { get { return this._enemy; } }
	}
}
