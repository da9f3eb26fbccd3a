namespace Models
{
	/// <summary>
	/// A card the user owns, with its battle stats at its level and its character's level.
	/// </summary>
	public class UserCard : PlayerCharacterModel, IUserObject
	{
		private int _card_id;

		public int id { get; set; }
		public long created_at { get; set; }
		public int exp { get; set; }

		public int card_id
		{
			get { return this._card_id; }
			set
			{
				this._card_id = value;
				this.Card = MonoSingleton<WebModelData>.GetInstance.MasterData.Cards.GetCardForCardId(value);
			}
		}

		public UserCharacter UserCharacter
		{
			get { return MonoSingleton<WebModelData>.GetInstance.UserInfos.GetUserCharacterForCharacterID(this.Card.character_id); }
		}
	}
}
