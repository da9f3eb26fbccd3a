/*
 * Describes a player as shown to others: nickname, level, title ids, deck id and the deck's
 * characters with their gadgets, all as plain ids and levels. Instances come from the local user's
 * current deck or from a friend's data. Online state is runtime only and fires
 * OnOnlineStateChanged on every set. The luck and rarity helpers look only at the first character.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Models
{
	[Serializable]
	public class PlayerInfoModel : WebModelBase
	{
		public PlayerInfoModel() {}

		[Serializable]
		public class PlayerInfoCharacter : WebModelBase
		{
			public PlayerInfoCharacter() {}

			[Serializable]
			public class GadgetData : WebModelBase
			{
				public GadgetData() {}

				public int gadget_id {get;set;}
				public int level {get;set;}
			}

			public int character_level {get;set;}
			public int card_id {get;set;}
			public int level {get;set;}
			public int luck {get;set;}
			public List<GadgetData> gadget { get; set; }
		}

		public string view_id {get;set;}
		public string nickname {get;set;}
		public int level {get;set;}
		public int deck_id {get;set;}
		public List<int> title { get; set; }

		/// <summary>
		/// Not serialized, like WasOnlineOnEnd.
		/// </summary>
		[NonSerialized]
		private bool _isOnline;

		public bool IsOnline
		{
			get
			{
				return this._isOnline;
			}
			set
			{
				this._isOnline = value;
				// Fires even when the value does not change; handlers receive this model.
				if(OnOnlineStateChanged != null) OnOnlineStateChanged(this);
			}
		}

		public event Action<PlayerInfoModel> OnOnlineStateChanged;

		[NonSerialized]
		public bool WasOnlineOnEnd;

		public List<PlayerInfoCharacter> characters { get; set; }

		public bool IsMine()
		{
			// A model counts as the user's own only when its view_id equals the logged-in user's
			// view_id.
			return this.view_id == MonoSingleton<WebModelData>.GetInstance.UserInfos.view_id;
		}

		static List<PlayerInfoCharacter> GenerateDeckCharacters()
		{
			List<PlayerInfoCharacter> list = new List<PlayerInfoCharacter>();

			// During the Battle_001 tutorial step the deck is ignored and one fixed card is
			// returned: level 50, character level 1, luck 1 and no gadgets. The card id comes from
			// configs, with 0 as the fallback.
			if (SimpleSingleton<TutorialManager>.GetInstance.CurrentStep == TutorialManager.TutorialSteps.Battle_001) {
				// チュートリアル中は固定のキャラを使う
				PlayerInfoCharacter character = new PlayerInfoCharacter ();
				character.character_level = 1;
				character.card_id = MonoSingleton<WebModelData>.GetInstance.MasterData.Configs.GetInt (MasterData_Configs.ConfigKeys.TutorialCardID, 0);
				character.level = 50;
				character.luck = 1;
				character.gadget = new List<PlayerInfoCharacter.GadgetData> ();
				list.Add (character);

				return list;
			}

			// ゲームカードの生成
			if(MonoSingleton<WebModelData>.GetInstance.UserInfos.CurrentDeck != null && MonoSingleton<WebModelData>.GetInstance.UserInfos.CurrentDeck.DeckCharacters != null)
			{
				// Deck slots that are null or have no main card are skipped, so the list can be
				// shorter than the deck and is empty when there is no current deck.
				for(int i=0; i<MonoSingleton<WebModelData>.GetInstance.UserInfos.CurrentDeck.DeckCharacters.Count; ++i)
				{
					UserDeck_Character deckCharacter = MonoSingleton<WebModelData>.GetInstance.UserInfos.CurrentDeck.DeckCharacters[i];
					if(deckCharacter != null && deckCharacter.MainCard != null)
					{
						PlayerInfoCharacter character = new PlayerInfoCharacter();
						// The character level is taken from the main card's UserCharacter record.
						character.character_level = deckCharacter.MainCard.UserCharacter.level;
						character.card_id = deckCharacter.MainCard.card_id;
						character.level = deckCharacter.MainCard.level;
						character.luck = deckCharacter.MainCard.luck;
						character.gadget = new List<PlayerInfoCharacter.GadgetData>();

						if(deckCharacter.Gadgets != null)
						{
							for(int j=0; j < deckCharacter.Gadgets.Count; ++j)
							{
								PlayerInfoCharacter.GadgetData gadget = new PlayerInfoCharacter.GadgetData();
								gadget.gadget_id = deckCharacter.Gadgets[j].Gadget.gadget_id;
								gadget.level = deckCharacter.Gadgets[j].level;
								character.gadget.Add(gadget);
							}
						}

						list.Add(character);
					}
				}
			}

			return list;
		}

		public static PlayerInfoModel GenerateMyModel()
		{
			PlayerInfoModel info = new PlayerInfoModel();
			info.title = MonoSingleton<WebModelData>.GetInstance.UserInfos.title;
			info.level = MonoSingleton<WebModelData>.GetInstance.UserInfos.level;
			info.nickname = MonoSingleton<WebModelData>.GetInstance.UserInfos.nickname;
			info.view_id = MonoSingleton<WebModelData>.GetInstance.UserInfos.view_id;
			// deck_id is 0 when the user has no current deck.
			info.deck_id = MonoSingleton<WebModelData>.GetInstance.UserInfos.CurrentDeck != null ? MonoSingleton<WebModelData>.GetInstance.UserInfos.CurrentDeck.deck_id : 0;
			info.characters = PlayerInfoModel.GenerateDeckCharacters();
			return info;
		}

		public static PlayerInfoModel GenerateFromFriendModel(UserFriendModel friendModel)
		{
			PlayerInfoModel info = new PlayerInfoModel();
			info.nickname = friendModel.user.nickname;
			info.level = friendModel.user.level;
			info.view_id = friendModel.user.view_id;
			// Setting IsOnline fires the event, but a new instance has no handlers yet.
			info.IsOnline = false;
			info.deck_id = 0;
			info.title = new List<int> ();

			// Achievement ids are copied into a new list, so later changes to the friend's list do
			// not reach this model.
			if ( friendModel.user.achieve != null ) {
				for ( int i = 0; i < friendModel.user.achieve.Count; i++ ) {
					info.title.Add( friendModel.user.achieve[i] );
				}
			}

			// A friend entry always carries exactly one character, built from the friend's main
			// card and sub list.
			info.characters = new List<PlayerInfoCharacter>();
			{
				PlayerInfoCharacter character = new PlayerInfoCharacter();
				character.character_level = friendModel.character_level;
				character.card_id = friendModel.main.card_id;
				character.level = friendModel.main.level;
				character.luck = friendModel.main.luck;
				character.gadget = new List<PlayerInfoCharacter.GadgetData>();

				// A null sub list gives an empty gadget list.
				if( friendModel.sub != null)
				{
					for(int j=0; j < friendModel.sub.Count; ++j)
					{
						PlayerInfoCharacter.GadgetData gadget = new PlayerInfoCharacter.GadgetData();
						gadget.gadget_id = friendModel.sub[j].gadget_id;
						gadget.level = friendModel.sub[j].level;
						character.gadget.Add(gadget);
					}
				}
				info.characters.Add(character);
			}
			
			

			return info;
		}

		public int GetTotalLuck()
		{
			int result = 0;
			// Only the first character counts: lucks [5, 9] give 5, and an empty list gives 0; a
			// null characters list throws.
			if (characters.Count > 0)
			{
				result += characters[0].luck;
			}
			return result;
		}

		public int GetRarity()
		{
			int result = 0;

			// Uses the star count of the first character's card; the result is 0 when there are no
			// characters, the first one is null or its card is unknown.
			if (characters.Count > 0 && characters[0] != null)
			{
				var card = MonoSingleton<WebModelData>.GetInstance.MasterData.Cards.GetCardForCardId(characters[0].card_id);
				if (card != null)
				{
					result += (card.Rarity.star_num);
				}
			}

			return result;
		}
	}
}
