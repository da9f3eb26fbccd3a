/*
 * The character levels table, which UserCharacter searches for the row that matches its level.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The character levels master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_CharacterLevels : MasterDataCached<MasterData_CharacterLevels, MasterData_CharacterLevel>
	{
		protected override string DataName { get { return "characters_levels"; } }

		public List<MasterData_CharacterLevel> CharacterLevels { get { return this.Datas; } }

		public MasterData_CharacterLevel GetCharacterLevelForLevel(int level)
		{
			// Returns the first row whose level equals the argument, or null for a level that has
			// no row.
			return this.Datas.Find(x => x.level == level);
		}
	}
}
