/*
 * Builds a battle character from a master card, a level, a character level, luck and attached
 * gadgets (sub cards). Gadgets add their natural HP, ATK, DEF and SP into the base class Bonus
 * fields. The character level adds a floored percentage of each natural stat on top of the base
 * stat. The character level is read from the user's own character record unless a level was set
 * explicitly, which each constructor taking a card does. Skill lists are built on first read and
 * cached until ClearGadgets empties them, so gadget changes must go through
 * SetGadgetsAndCharacterBonus or ClearGadgets to keep skills in step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// ゲーム内で使うカードのモデル
	/// </summary>
	public class PlayerCharacterModel : BattleCharacterModel
	{
		[NonSerialized]
		MasterData_Card _card = null;	// 本体カード

		MasterData_CharacterLevel _characterLevelData = null;			//キャラレベルデータ

		List<MasterData_ActiveSkill> _activeSkills = new List<MasterData_ActiveSkill>();
		List<MasterData_PassiveSkill> _passiveSkills = new List<MasterData_PassiveSkill>();

		/// <summary>
		/// //ガチャ報酬の場合、UserCharacterから正確な情報が渡されないので、キャラレベルを自分から参照してもらわない
		/// </summary>
		bool useUserCharacterLevel = true;
		/// <summary>
		/// Used when the user-record lookup is off, or when the user has no matching character; the
		/// characterLevel setter writes it and turns the lookup off.
		/// </summary>
		int _customCharacterLevel = 1;

		List<GadgetDataModel> _gadgets = new List<GadgetDataModel>();				// 装着しているサブカード群

		public PlayerCharacterModel() {}

		/// <summary>
		/// Card is assigned first so its setter can run RefreshParameters; setting characterLevel
		/// here turns off the user-record lookup, so the passed level wins.
		/// </summary>
		public PlayerCharacterModel(MasterData_Card cardData, int level, int characterLevel, int luck) : base(level)
		{
			this.Card = cardData;
			this.characterLevel = characterLevel;
			this.luck = luck;
		}

		/// <summary>
		/// Luck defaults to 1.
		/// </summary>
		public PlayerCharacterModel(MasterData_Card cardData, int level, int characterLevel) : this(cardData, level, characterLevel, 1) {}

		/// <summary>
		/// If no card matches card_id, Card stays null and RefreshParameters is not called.
		/// </summary>
		public PlayerCharacterModel(PlayerInfoModel.PlayerInfoCharacter playerInfoCharacter) : this(MonoSingleton<WebModelData>.GetInstance.MasterData.Cards.GetCardForCardId(playerInfoCharacter.card_id), playerInfoCharacter.level, playerInfoCharacter.character_level, playerInfoCharacter.luck)
		{
			List<GadgetDataModel> gadgets = new List<GadgetDataModel>();
			for(int i=0; i<playerInfoCharacter.gadget.Count; i++) {
				// Gadget ids of 0 or below mark empty slots and are skipped; gadgets whose master
				// record is not found are dropped as well.
				if(playerInfoCharacter.gadget[i].gadget_id > 0)
				{
					MasterData_Gadget masterGadget = MonoSingleton<WebModelData>.GetInstance.MasterData.Gadgets.GetGadgetForGadgetId(playerInfoCharacter.gadget[i].gadget_id);
					GadgetDataModel gadget = new GadgetDataModel(masterGadget, playerInfoCharacter.gadget[i].level);
					if(masterGadget != null && gadget != null) {
						gadgets.Add(gadget);
					}
				}
			}
			// Sums the gadget stat bonuses and sets the same character level the chained
			// constructor already set.
			this.SetGadgetsAndCharacterBonus(gadgets, playerInfoCharacter.character_level);
		}

		/// <summary>
		/// カードのIDを取得
		/// </summary>
		public override int data_id
		{
			get
			{
				return Card.card_id;
			}
		}

		/// <summary>
		/// モデルIDを取得
		/// </summary>
		public override int model_id
		{
			get
			{
				return Card.model_id;
			}
		}

		/// <summary>
		/// ボイスIDを取得
		/// </summary>
		public override int voice_id
		{
			get
			{
				return Card.character_id;
			}
		}

		/// <summary>
		/// カード情報を取得
		/// </summary>
		public override MasterData_Card MasterCard
		{
			get
			{
				return Card;
			}
		}

		/// <summary>
		/// ドロップグループIDを取得
		/// </summary>
		public override int drop_group_id
		{
			get
			{
				// Player characters have no drop group.
				return -1;
			}
		}

		/// <summary>
		/// ボスかどうか
		/// </summary>
		public override bool is_boss
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// ラック
		/// </summary>
		public int luck {get; set;}

		/// <summary>
		/// ラックが上限かどうか
		/// </summary>
		public bool IsLuckMax
		{
			get
			{
				// Luck at or above max_luck counts as maxed, so a value past the cap still reports
				// true.
				return this.luck >= this.Card.max_luck;
			}
		}

		/// <summary>
		/// アクティブスキル
		/// </summary>
		public override MasterData_ActiveSkill ActiveSkill
		{
			get
			{
				return MasterCard != null ? MasterCard.ActiveSkill : null;
			}
		}

		/// <summary>
		/// パッシブスキル
		/// </summary>
		public override MasterData_PassiveSkill PassiveSkill
		{
			get
			{
				return MasterCard != null ? MasterCard.PassiveSkill : null;
			}
		}

		/// <summary>
		/// アクティブスキル（装着したサブカードのスキルも取得できる）
		/// </summary>
		public override List<MasterData_ActiveSkill> ActiveSkills
		{
			get
			{
				// An empty list means not built yet. It is filled once, first with the card's own
				// skill and then with gadget-unlocked skills, and reused until ClearGadgets clears
				// it. A result that stays empty is rebuilt on every read.
				if(_activeSkills.Count == 0) {
					// 本体スキルを追加
					if(this.ActiveSkill != null) {
						_activeSkills.Add(this.ActiveSkill);
					}

					// 装着したカードからスキルを探す
					for(int i=0; i<_gadgets.Count; ++i) {
						// A gadget unlocks a skill only when its add_active_skill_id equals one of
						// the card's two sealed ids: with sealed ids 101 and 102, a gadget adding
						// 102 looks up skill 102, and a gadget adding 205 leaves -1 and is
						// skipped.
						int addActiveSkillId = -1;
						if(_gadgets[i].Gadget.add_active_skill_id == this.Card.sealed_active_skill_id_1) {
							addActiveSkillId = this.Card.sealed_active_skill_id_1;
						} else if(_gadgets[i].Gadget.add_active_skill_id == this.Card.sealed_active_skill_id_2) {
							addActiveSkillId = this.Card.sealed_active_skill_id_2;
						}
						if(addActiveSkillId > 0) {
							MasterData_ActiveSkill activeSkill = MonoSingleton<WebModelData>.GetInstance.MasterData.ActiveSkills.GetActiveSkillForID(addActiveSkillId);
							if(activeSkill != null) {
								_activeSkills.Add(activeSkill);
							}
						}

						// Caps the list at two. When the card has its own skill, the first gadget
						// that unlocks a skill ends the loop; without one, up to two gadget skills
						// are added.
						if(_activeSkills.Count >= 2) {
							break;
						}
					}
				}
				return _activeSkills;
			}
		}

		/// <summary>
		/// パッシブスキル（装着したサブカードのスキルも取得できる）
		/// </summary>
		public override List<MasterData_PassiveSkill> PassiveSkills
		{
			get
			{
				// Built on first read like ActiveSkills but without a cap: each gadget's own
				// passive skill is appended after the card's.
				if(_passiveSkills.Count == 0) {
					// 本体スキルを追加
					if(this.PassiveSkill != null) {
						_passiveSkills.Add(this.PassiveSkill);
					}
				
					// 装着したカードからスキルを探す
					for(int i=0; i<_gadgets.Count; ++i) {
						if(_gadgets[i].PassiveSkill != null) {
							_passiveSkills.Add(_gadgets[i].PassiveSkill);
						}
					}
				}
				return _passiveSkills;
			}
		}

		/// <summary>
		/// The base class reads its unleveled data from the card.
		/// </summary>
		protected override IBattleCharacterModel_Unleveled BaseData
		{
			get
			{
				return this.Card;
			}
		}

		/// <summary>
		/// モデルの元になっているカード
		/// </summary>
		public virtual MasterData_Card Card 
		{ 
			get
			{
				return _card;
			}
			protected set
			{
				_card = value;
				// A null card is stored without refreshing parameters.
				if(_card != null)
				{
					this.RefreshParameters();
				}
			}
		}

		/// <summary>
		/// 装着したカードからのHPボーナス
		/// </summary>
		/// <param name="gadget">Gadget.</param>
		/// <returns></returns>
		private int GetHPBonusFromSubCard(GadgetDataModel gadget)
		{
			return gadget.Natural_HP;
		}


		/// <summary>
		/// 装着したカードからのATKボーナス
		/// </summary>
		/// <param name="gadget">Gadget.</param>
		/// <returns></returns>
		private int GetATKBonusFromSubCard(GadgetDataModel gadget)
		{
			return gadget.Natural_ATK;
		}


		/// <summary>
		/// 装着したカードからのDEFボーナス
		/// </summary>
		/// <param name="gadget">Gadget.</param>
		/// <returns></returns>
		private int GetDEFBonusFromSubCard(GadgetDataModel gadget)
		{
			return gadget.Natural_DEF;
		}


		/// <summary>
		/// 装着したカードからのSPボーナス
		/// </summary>
		/// <param name="gadget">Gadget.</param>
		/// <returns></returns>
		private int GetSPBonusFromSubCard(GadgetDataModel gadget)
		{
			return gadget.Natural_SP;
		}

		/// <summary>
		/// //キャラレベル
		/// </summary>
		/// <value>The character level.</value>
		private int characterLevel
		{
			get
			{
				// The user's character with the same character_id is looked up on every read, so
				// later changes to that record show through; if none exists, _customCharacterLevel
				// is used.
				if (useUserCharacterLevel) {
					UserCharacter userCharacter = MonoSingleton<WebModelData>.GetInstance.UserInfos.GetUserCharacterForCharacterID (this.Card.character_id);
					if (userCharacter != null) {
						return userCharacter.level;
					}
				}

				return _customCharacterLevel;
			}
			set
			{
				// Any explicit set, including from the constructors, keeps the lookup off for the
				// rest of this model's life.
				useUserCharacterLevel = false;
				_customCharacterLevel = value;
			}
		}

		/// <summary>
		/// キャラレベルのデータ
		/// </summary>
		/// <value>The data of character level.</value>
		private MasterData_CharacterLevel CharacterLevelData
		{
			get
			{
				// A level of 0 or below has no level data, which makes all four character bonuses
				// 0.
				if (characterLevel <= 0) {
					return null;
				}

				//違うキャラに切り替わったかもだから再取得
				if (_characterLevelData == null || _characterLevelData.level != characterLevel) {
					_characterLevelData = MonoSingleton<WebModelData>.GetInstance.MasterData.CharacterLevels.GetCharacterLevelForLevel (characterLevel);
				}
				
				return _characterLevelData;
			}
		}

		//キャラレベルからくるマスターパラメータボーナス
		public int CharacterBonusHP
		{
			get{
				// The bonus is a floored percentage of the natural stat: Natural_HP 1234 with
				// bonus_hp 5 gives floor(1234 / 100 * 5) = floor(61.7) = 61.
				return (CharacterLevelData == null) ? 0 : Mathf.FloorToInt (Natural_HP / 100f * CharacterLevelData.bonus_hp);
			}
		}
		public override int hp { 
			get{ 
				// The character-level bonus is added to whatever base.hp yields; sp, atk and def
				// below follow the same pattern.
				return base.hp + CharacterBonusHP;
			}
		}

		//キャラレベルからくるマスターパラメータボーナス
		public int CharacterBonusSP
		{
			get{
				return (CharacterLevelData == null) ? 0 : Mathf.FloorToInt (Natural_SP / 100f * CharacterLevelData.bonus_sp);
			}
		}
		public override int sp { 
			get{ 
				return base.sp + CharacterBonusSP;
			}
		}

		//キャラレベルからくるマスターパラメータボーナス
		public int CharacterBonusATK
		{
			get{
				return (CharacterLevelData == null) ? 0 : Mathf.FloorToInt (Natural_ATK / 100f * CharacterLevelData.bonus_atk);
			}
		}
		public override int atk { 
			get{ 
				return base.atk + CharacterBonusATK;
			}
		}

		//キャラレベルからくるマスターパラメータボーナス
		public int CharacterBonusDEF
		{
			get{
				return (CharacterLevelData == null) ? 0 : Mathf.FloorToInt (Natural_DEF / 100f * CharacterLevelData.bonus_def);
			}
		}
		public override int def { 
			get{ 
				return base.def + CharacterBonusDEF;
			}
		}

		/// <summary>
		/// サブカードとキャラレベルの設定
		/// </summary>
		/// <param name="gadgets">装着しているサブカード群</param>
		public void SetGadgetsAndCharacterBonus(List<GadgetDataModel> gadgets, int characterLevel)
		{
			// 既に装着しているサブカードがあれば外しておく
			this.ClearGadgets();

			// ここで装着するサブカード
			if (gadgets != null) {
				// ClearGadgets has just zeroed the bonuses, so calling this again replaces the
				// previous set instead of stacking it. For example, gadgets with Natural_ATK 30
				// and 20 give Bonus_ATK 50. Null entries add no bonus.
				_gadgets.AddRange (gadgets);
				for (int i = 0; i < _gadgets.Count; i++) {
					GadgetDataModel gadget = _gadgets[i];

					if (gadget != null) {
						this.Bonus_HP += this.GetHPBonusFromSubCard (_gadgets [i]);
						this.Bonus_ATK += this.GetATKBonusFromSubCard (_gadgets [i]);
						this.Bonus_DEF += this.GetDEFBonusFromSubCard (_gadgets [i]);
						this.Bonus_SP += this.GetSPBonusFromSubCard (_gadgets [i]);
					}
				}
			}

			// This also turns off the user-record lookup, even on a model built with the
			// parameterless constructor.
			this.characterLevel = characterLevel;

		}

		/// <summary>
		/// 装着しているサブカードをすべて外す
		/// </summary>
		public void ClearGadgets()
		{
			_gadgets.Clear ();

			// The skill caches are cleared so the next ActiveSkills or PassiveSkills read rebuilds
			// them from the new gadget set.
			_activeSkills.Clear();
			_passiveSkills.Clear();

			// Zeroed so SetGadgetsAndCharacterBonus can sum gadget bonuses from scratch.
			this.Bonus_HP = 0;
			this.Bonus_ATK = 0;
			this.Bonus_DEF = 0;
			this.Bonus_SP = 0;
		}
	}
}
