using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The enemies master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Enemies : MasterDataCached<MasterData_Enemies, MasterData_Enemy>
	{
		protected override string DataName { get { return "enemies"; } }

		public List<MasterData_Enemy> Enemies { get { return this.Datas; } }

		/// <summary>
		/// The battle model of the enemy with that model id at that level; null when there is none.
		/// </summary>
		public static BattleCharacterModel GetBattleEnemyModel(int modelId, int level)
		{
			var enemy = MonoSingleton<WebModelData>.GetInstance.MasterData.Enemies.Datas.Find(x => x.model_id == modelId);
			return enemy == null ? null : new EnemyCharacterModel(enemy, level);
		}
	}
}
