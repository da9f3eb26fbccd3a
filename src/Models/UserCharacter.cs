namespace Models
{
	/// <summary>
	/// A character the user owns; its level is shared by every card of that character.
	/// </summary>
	public class UserCharacter : WebModelBase
	{
		public int id { get; set; }
		public int character_id { get; set; }
		public int level { get; set; }

		public MasterData_Character Character
		{
			get { return MonoSingleton<WebModelData>.GetInstance.MasterData.Characters.GetCharacterForCharacterID(this.character_id); }
		}

		public MasterData_CharacterLevel CharacterLevel
		{
			get { return MonoSingleton<WebModelData>.GetInstance.MasterData.CharacterLevels.GetCharacterLevelForLevel(this.level); }
		}
	}
}
