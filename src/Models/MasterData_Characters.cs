/*
 * The characters table, searched by character id from each user character.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The characters master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Characters : MasterDataCached<MasterData_Characters, MasterData_Character>
	{
		protected override string DataName { get { return "characters"; } }

		public List<MasterData_Character> Characters { get { return this.Datas; } }

		public MasterData_Character GetCharacterForCharacterID(int characterId)
		{
			// Returns the first row with that character_id, or null when none matches.
			return this.Datas.Find(x => x.character_id == characterId);
		}
	}
}
