/*
 * Persists an interrupted quest to PlayerPrefs and restores it later. Scalars are stored directly
 * and objects as JSON strings under fixed keys. DoSaveProcess clears the validity flag first and
 * writes quest-level data. In the battle scene it also writes each unit's characteristics and
 * passives, the battle statistics and the drops through DoInGameSaveProcess, and it sets the flag
 * again only at the end. HasValidSave needs both flags and an unexpired server timestamp, and
 * otherwise clears the save. DoLoadProcess rebuilds the quest selection and supports and launches
 * the battle in a coroutine, while DoInGameLoadProcess restores unit state, statistics and drops
 * into the existing decks using the same key scheme.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Models;

using HTTP;

/// <summary>
/// SaveManagerControlls saving game logic
/// </summary>
public class SaveManager : SimpleSingleton<SaveManager> {

	/// <summary>
	/// Snapshot of one unit, encoded as JSON and stored under one key per unit by SavePlayer and
	/// read back by LoadPlayer.
	/// </summary>
	[Serializable]
	public class UnitSave {
		/// <summary>
		/// Filled from GenerateSaveData; LoadPlayer hands it to LoadFromSaveData without a null
		/// check.
		/// </summary>
		public CharacterSave characterSave = null;
        /// <summary>
        /// Starts empty so SavePlayer can append timed passives without creating the list first.
        /// </summary>
        public List<CharacterPassive> characterPassives = new List<CharacterPassive>();
		/// <summary>
		/// Kept apart from the timed list because these entries carry no remaining time.
		/// </summary>
		public List<CharacterPassive> characterInfinitePassives = new List<CharacterPassive>();
	}
	
	[Serializable]
	public class CharacterSave {
        public long CurrHP = 0;
        public long CurrSP = 0;
        public long CurrPoise = 0;
	}
		
	/// <summary>
	/// Set false at the start of DoSaveProcess and true only at its end, so a save that stops
	/// partway is never reported valid even though KEY_HasSave is already true.
	/// </summary>
	const string KEY_IsValid = "KEY_SAVE_IS_VALID";
    const string KEY_HasSave = "KEY_SAVE_EXIST";
    const string KEY_SaveTime = "KEY_SAVE_SERVER_TIME";
    const string KEY_DeckIndex = "KEY_SAVE_DECK_ID";
    const string KEY_QuestID = "KEY_SAVE_QUEST_ID";
    const string KEY_QuestUUID = "KEY_SAVE_QUEST_UUID";
    const string KEY_QuestCampaigns = "KEY_SAVE_QUEST_CAMPAIGNS";
    const string KEY_MyDeck_PlayerIndex = "KEY_SAVE_MYDECK_PLAYERINDEX";
    /// <summary>
    /// The deck slot index is appended directly, so slot 0 becomes "KEY_SAVE_MYDECK_PLAYER_0".
    /// </summary>
    const string KEY_MyDeck_Player = "KEY_SAVE_MYDECK_PLAYER_";
    const string KEY_SupportDeck_SupportCount = "KEY_SAVE_SUPPORTDECK_OWNERCOUNT";
    /// <summary>
    /// Filled with a contiguous support index 0..count-1, the same range that DoLoad_IE reads back
    /// using the stored count.
    /// </summary>
    const string KEY_SupportDeck_OwnerInfo = "KEY_SAVE_SUPORTDECK_OWNER_{0}";
    /// <summary>
    /// Filled with the owner's view_id and then the slot index, so view_id 57 and slot 2 give
    /// "KEY_SAVE_SUPPORTDECK_57_2".
    /// </summary>
    const string KEY_SupportDeck_Player = "KEY_SAVE_SUPPORTDECK_{0}_{1}";
    const string KEY_BattleMapIndex = "KEY_SAVE_BATTLE_MAP_INDEX";
    const string KEY_BattleStatistics = "KEY_SAVE_BATTLE_STATISTICS";
    const string KEY_DropData = "KEY_SAVE_DROP_DATA";
    const string KEY_DropObjectiveCount = "KEY_SAVE_DROP_OBJ_COUNT";
    const string KEY_SaveType = "KEY_SAVE_TYPE";

    /// <summary>
    /// Stored as an int under KEY_SaveType, so InGame is written as 1.
    /// </summary>
    public enum SaveTypes {
        None = -1,
        OutGame = 0,
        InGame
    }
	
	/// <summary>
	/// Returns whether or not the previous quest file can be loaded
	/// </summary>
    /// <returns><c>true</c> if there is a previous play (from which you quited) stored locally</returns>
    public bool HasValidSave() {
        // Starts false so that any failed check ends in ClearSave below.
        bool doesSaveExist = false;
        bool isValidFlag = PlayerPrefsHelper.GetBoolValue(KEY_IsValid, false);
        bool hasSave = PlayerPrefsHelper.GetBoolValue(KEY_HasSave, false);

        if (isValidFlag && hasSave) {
            // A missing timestamp reads as 0, which fails the savedTime > 0 test.
            long savedTime = PlayerPrefsHelper.GetlongValue(KEY_SaveTime, 0);
            long lifeTime = MonoSingleton<WebModelData>.GetInstance.MasterData.Configs.GetLong(Models.MasterData_Configs.ConfigKeys.QuestLifeTime, 0);

            // The save expires once the server-time difference reaches QuestLifeTime. With a save
            // at 1000 and a lifetime of 600, a current time of 1500 gives 500 < 600 (valid), while
            // 1700 gives 700 (expired). A lifetime of 0 or less makes every save invalid.
            if (savedTime > 0 && lifeTime > 0 && (ApiManager.GetCurrentServerTimeStamp() - savedTime) < lifeTime) {
                doesSaveExist = true;
            }
        }

        // Checking has a side effect: a stale or half-written save is wiped here, so later calls
        // return false at once.
        if (!doesSaveExist) {
            ClearSave();
        }

        return doesSaveExist;
    }

    //-----------------
    private void SavePlayer(AEntityContainer container, string saveKey) {
		// A null container or entity writes nothing and leaves any earlier value under saveKey
		// untouched.
		if(container != null && container.Entity != null) {
			UnitSave save = new UnitSave();
			
			// first save player data
			save.characterSave = (CharacterSave)container.Entity.CharacteristicsController.GenerateSaveData();
            // now save passives
            if (container.Entity.PassiveController != null) {
                // The counter is shared by both loops, and each loop resets it to 0.
                int i;
                for (i = 0; i < container.Entity.PassiveController.PassiveEffects.Count; i++) {
                    CharacterPassive passive = new CharacterPassive();
                    passive.effectType = (int)container.Entity.PassiveController.PassiveEffects[i].EffectType;
                    // Float timings are stored as rounded thousandths in integer fields, so 2.3456
                    // becomes 2346 and precision below 0.001 is lost.
                    passive.effectTime = Mathf.RoundToInt(container.Entity.PassiveController.PassiveEffects[i].TimeRemaining * 1000);
                    passive.effectTickTime = Mathf.RoundToInt(container.Entity.PassiveController.PassiveEffects[i].TickTime * 1000);
                    passive.effectValue = Mathf.RoundToInt(container.Entity.PassiveController.PassiveEffects[i].EffectValue * 1000);
                    save.characterPassives.Add(passive);
                }
                for (i = 0; i < container.Entity.PassiveController.InfinitePassiveEffects.Count; i++) {
                    CharacterPassive passive = new CharacterPassive();
                    passive.effectType = (int)container.Entity.PassiveController.InfinitePassiveEffects[i].EffectType;
                    // Infinite passives have no remaining time and always record 0.
                    passive.effectTime = 0;
                    passive.effectTickTime = Mathf.RoundToInt(container.Entity.PassiveController.InfinitePassiveEffects[i].TickTime * 1000);
                    passive.effectValue = Mathf.RoundToInt(container.Entity.PassiveController.InfinitePassiveEffects[i].EffectValue * 1000);
                    save.characterInfinitePassives.Add(passive);
                }
            }

			// convert the object to json and save it
			string encodedCharacter = JsonSerializer.Encode(save);
			// Overwrites whatever this unit key held before.
			PlayerPrefsHelper.SetStringValue(saveKey, encodedCharacter);
		}
	}
	
	/// <summary>
	/// Reverses SavePlayer. A missing, empty or undecodable entry changes nothing, and each
	/// controller is updated only if the entity has it.
	/// </summary>
	private void LoadPlayer(AEntityContainer container, string saveKey) {
		if(container != null && container.Entity != null) {
            string encodedCharacter = PlayerPrefsHelper.GetStringValue(saveKey, string.Empty);
			
			if(!string.IsNullOrEmpty(encodedCharacter)) {
				UnitSave load = JsonSerializer.Decode<UnitSave>(encodedCharacter);
				if (load != null) {
                    if (container.Entity.CharacteristicsController != null) {
						container.Entity.CharacteristicsController.LoadFromSaveData(load.characterSave);
					}
                    if (container.Entity.PassiveController != null) {
                        // Passes both lists exactly as decoded, still in thousandths, leaving any
                        // conversion to the passive controller.
                        container.Entity.PassiveController.SetLoadedEffects(load.characterPassives, load.characterInfinitePassives);
                    }
                }
			}
		}
	}

    /// <summary>
	/// Loads the party configuration.
	/// </summary>
	public void LoadMyDeck() {
        // Keys are built from the slot index alone, so state lands on the unit in the same slot it
        // was saved from.
        for(int i = 0; i < SimpleSingleton<PlayerManager>.GetInstance.MyDeck.Players.Count; i++) {
            LoadPlayer(SimpleSingleton<PlayerManager>.GetInstance.MyDeck.Players[i], KEY_MyDeck_Player + i);
        }

        // Restored after the units' state, and defaults to the first player when the key is
        // missing.
        int playerIndex = PlayerPrefsHelper.GetIntValue(KEY_MyDeck_PlayerIndex, 0);
        SimpleSingleton<PlayerManager>.GetInstance.MyDeck.SwitchToPlayerIndex(playerIndex);
    }

    /// <summary>
	/// Restores the in-game state (decks, battle statistics and drops) from the save
	/// </summary>
	public void DoInGameLoadProcess() {
        // Restores the main deck's units and its active player first.
        LoadMyDeck();// InGame1
        for (int i = 0; i < SimpleSingleton<PlayerManager>.GetInstance.PlayerDecks.Count; i++) {
            // Support decks are recognised only by not being the same object as MyDeck.
            if(SimpleSingleton<PlayerManager>.GetInstance.PlayerDecks[i] != SimpleSingleton<PlayerManager>.GetInstance.MyDeck) {
                PlayerDeck supportDeck = SimpleSingleton<PlayerManager>.GetInstance.PlayerDecks[i];
                for (int j = 0; j < supportDeck.Players.Count; j++) {
                    // Keys use each deck's current view_id, so a support deck only recovers state
                    // if it carries the same view_id it had when saved.
                    LoadPlayer(supportDeck.Players[j], string.Format(KEY_SupportDeck_Player, supportDeck.PlayerInfoModel.view_id, j));
                }
            }
        }// InGame2

        // A null result, meaning no statistics were saved, is passed on unchanged.
        SimpleSingleton<BattleStatisticsManager>.GetInstance.LoadData(GetSavedBattleStatsData());// InGame3
        // Drops come as a fresh list, empty when nothing was saved, together with the objective
        // count, which defaults to 0.
        SimpleSingleton<BattleDropManager>.GetInstance.LoadData(GetSavedDrops(), GetSavedObjectiveItemCount());// InGame3
    }

    /// <summary>
    /// プレイ中状態をセーブする処理
    /// </summary>
    private void DoInGameSaveProcess() {

        // Writes one key per main-deck slot, matching the slot keys read by LoadMyDeck.
        for(int i = 0; i < SimpleSingleton<PlayerManager>.GetInstance.MyDeck.Players.Count; i++) {
            SavePlayer(SimpleSingleton<PlayerManager>.GetInstance.MyDeck.Players[i], KEY_MyDeck_Player + i);
        }
        // The active slot is kept so LoadMyDeck can switch back to it.
        PlayerPrefsHelper.SetIntValue(KEY_MyDeck_PlayerIndex, SimpleSingleton<PlayerManager>.GetInstance.MyDeck.ActivePlayerIndex);

        // Counts only support decks, which keeps the owner-info keys contiguous even when MyDeck
        // sits between them in PlayerDecks.
        int supportIndex = 0;
        for (int i = 0; i < SimpleSingleton<PlayerManager>.GetInstance.PlayerDecks.Count; i++) {
            if(SimpleSingleton<PlayerManager>.GetInstance.PlayerDecks[i] != SimpleSingleton<PlayerManager>.GetInstance.MyDeck) {
                PlayerDeck supportDeck = SimpleSingleton<PlayerManager>.GetInstance.PlayerDecks[i];
                
                Models.PlayerInfoModel infoModel = supportDeck.PlayerInfoModel;
                string encodedInfo = JsonSerializer.Encode(infoModel);
                // Owner info is stored so DoLoad_IE can rebuild SelectedSupports before the battle
                // launches.
                PlayerPrefsHelper.SetStringValue(string.Format(KEY_SupportDeck_OwnerInfo, supportIndex), encodedInfo);

                for (int j = 0; j < supportDeck.Players.Count; j++) {
                    // Unit keys use view_id, not supportIndex, and DoInGameLoadProcess rebuilds
                    // them the same way.
                    SavePlayer(supportDeck.Players[j], string.Format(KEY_SupportDeck_Player, infoModel.view_id, j));
                }
                supportIndex++;
            }
        }
        // DoLoad_IE reads exactly this many owner-info entries.
        PlayerPrefsHelper.SetIntValue(KEY_SupportDeck_SupportCount, supportIndex);

        string statJson = JsonSerializer.Encode(SimpleSingleton<BattleStatisticsManager>.GetInstance.Statistics);
        PlayerPrefsHelper.SetStringValue(KEY_BattleStatistics, statJson);

        List<MasterData_DropObject> drops = SimpleSingleton<BattleDropManager>.GetInstance.ObtainedDrops;
        // Encoded as an array; GetSavedDrops reads it back as an ArrayList of Hashtables.
        string dropsJson = JsonSerializer.Encode(drops.ToArray());
        PlayerPrefsHelper.SetStringValue(KEY_DropData, dropsJson);

        // Restored through GetSavedObjectiveItemCount, which gives 0 when the key is missing.
        PlayerPrefsHelper.SetIntValue(KEY_DropObjectiveCount, SimpleSingleton<BattleDropManager>.GetInstance.ObjectiveItemCount);
    }

    /// <summary>
    /// バトル時のセーブ一覧処理
    /// </summary>
    public void DoSaveProcess() {
        // Writes nothing unless the user is logged in, a quest is selected and the tutorial is
        // finished. The earlier save, valid or not, is then left as it was.
        if(MonoSingleton<WebModelData>.GetInstance.UserAccount.IsLoggedIn &&
            MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedQuest != null &&
            SimpleSingleton<TutorialManager>.GetInstance.IsFinished) {

            // invalidate the current save just in case anything blows up while saving, so that no invalid data is left marked as valid
            InvalidateSave();

            // then define that save files are anyway there
            PlayerPrefsHelper.SetBoolValue(KEY_HasSave, true);
            // save the save time
            PlayerPrefsHelper.SetLongValue(KEY_SaveTime, ApiManager.GetCurrentServerTimeStamp());
            // save the deck index
            PlayerPrefsHelper.SetIntValue(KEY_DeckIndex, MonoSingleton<WebModelData>.GetInstance.UserInfos.CurrentDeckIndex);
            // save quest ID
            PlayerPrefsHelper.SetIntValue(KEY_QuestID, MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedQuest.quest_id);
            // save quest UUID
            PlayerPrefsHelper.SetStringValue(KEY_QuestUUID, MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.Data.QuestUUID);
            // save quest team and campaign data
            List<MasterData_Quest_Campaign> campaigns = MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.CurrentCampaigns;
            // Read back by GetSavedCampaigns and appended to CurrentCampaigns during loading.
            string campaignsJson = JsonSerializer.Encode(campaigns.ToArray());
            PlayerPrefsHelper.SetStringValue(KEY_QuestCampaigns, campaignsJson);

            // バトル時のみ
            if(SceneHelper.IsCurrentSceneName("BattleScene")) {
                // save battle map index
                PlayerPrefsHelper.SetIntValue(KEY_BattleMapIndex, SimpleSingleton<BattleMapLoader>.GetInstance.CurrentMapIndex);
                // save type
                PlayerPrefsHelper.SetIntValue(KEY_SaveType, (int)SaveTypes.InGame);

                // Only battle-scene saves record unit state, statistics and drops.
                DoInGameSaveProcess();
            } else {
                // Outside battle the map index is reset to 0, and only the chosen support owners
                // are recorded.
                PlayerPrefsHelper.SetIntValue(KEY_BattleMapIndex, 0);
                PlayerPrefsHelper.SetIntValue(KEY_SaveType, (int)SaveTypes.OutGame);

                // save supports
                int supportIndex = 0;
                for (int i = 0; i < MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedSupports.Count; i++) {
                    Models.PlayerInfoModel infoModel = MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedSupports[i];

                    // Null entries are skipped without using up an index, so the stored keys stay
                    // contiguous.
                    if (infoModel != null) {
                        string encodedInfo = JsonSerializer.Encode(infoModel);
                        PlayerPrefsHelper.SetStringValue(string.Format(KEY_SupportDeck_OwnerInfo, supportIndex), encodedInfo);
                        supportIndex++;
                    }
                }
                PlayerPrefsHelper.SetIntValue(KEY_SupportDeck_SupportCount, supportIndex);
            }

            // Marking the save valid last means only a save that got this far passes HasValidSave.
            ValidateSave();
        }
    }

    /// <summary>
	/// Sets the save status as invalid (for when you're starting a battle)
	/// </summary>
	public void InvalidateSave() {
        // Only the validity flag changes; all other stored keys remain until overwritten or
        // cleared.
        PlayerPrefsHelper.SetBoolValue(KEY_IsValid, false);
	}
	
	/// <summary>
	/// Sets the save status as valid (for when you're quit the battle still active
	/// </summary>
	public void ValidateSave() {
        PlayerPrefsHelper.SetBoolValue(KEY_IsValid, true);
	}
	
    //-----------------

    /// <summary>
    /// Loads the from the save
    /// </summary>
    public void DoLoadProcess() {
        // HasValidSave also wipes an expired save before this error dialog appears.
        if (HasValidSave()) {
            StartCoroutine(DoLoad_IE());
        } else {
            DialogManager.OpenDialog_OK(Localization.Get("ERROR_MSG_LOAD_FAILURE"), null);
        }
	}

    private IEnumerator DoLoad_IE() {
        MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.Clear();
        // A missing save type is treated as InGame.
        SaveTypes saveType = (SaveTypes)PlayerPrefsHelper.GetIntValue(KEY_SaveType, (int)SaveTypes.InGame);
        // load deckIndex
        int deckIndex = PlayerPrefsHelper.GetIntValue(KEY_DeckIndex, -1);
        MonoSingleton<WebModelData>.GetInstance.UserInfos.CurrentDeckIndex = deckIndex;
        // load quest ID
        int questID = PlayerPrefsHelper.GetIntValue(KEY_QuestID, -1);
        // The chapter and area are then looked up by chaining from the quest through its chapter.
        MasterData_Quest quest = MonoSingleton<WebModelData>.GetInstance.MasterData.Quests.GetQuestForID(questID);
        MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedQuest = quest;
        MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedChapter = MonoSingleton<WebModelData>.GetInstance.MasterData.Chapters.Chapters.Find(x => x.chapter_id == quest.chapter_id);
        MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedArea = MonoSingleton<WebModelData>.GetInstance.MasterData.Areas.Areas.Find(x => x.area_id == MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedChapter.area_id);
        //イベント処理
        MonoSingleton<EventManager>.GetInstance.SaveEventQuest();
        // If the quest belongs to an event area whose event is no longer open, loading stops here.
        // The save is cleared only when the dialog is confirmed, and supports are never restored.
        if (MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedArea.event_id > 0
        && MonoSingleton<EventManager>.GetInstance.CheckSelectEventOpen() == false) {
                DialogManager.OpenDialog_OK(Localization.Get("Event_Close_Message"), () => {
                    ClearSave();
                });
                yield break;
        };
        //------
        // load quest team and campaign data
        MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.CurrentCampaigns.AddRange(GetSavedCampaigns());
        // load supports
        MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedSupports.Clear();
        // Written by both save paths, so battle-scene and out-of-battle saves are read the same
        // way.
        int supportCount = PlayerPrefsHelper.GetIntValue(KEY_SupportDeck_SupportCount, 0);
        for (int i = 0; i < supportCount; i++) {
            string encodedInfo = PlayerPrefsHelper.GetStringValue(string.Format(KEY_SupportDeck_OwnerInfo, i), string.Empty);
            if (!string.IsNullOrEmpty(encodedInfo)) {
                Models.PlayerInfoModel infoModel = new Models.PlayerInfoModel();
                // Decoded into a Hashtable and applied with LoadData instead of being decoded
                // straight into the model.
                var ht = JsonSerializer.Decode<System.Collections.Hashtable>(encodedInfo);
                infoModel.LoadData(ht);
                MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedSupports.Add(infoModel);
            }
        }
        // start loading
        yield return SimpleSingleton<BattleQuestStarter>.GetInstance.LaunchBattleFromSave();
        // Only on success is the save type passed on. ShouldExecuteInGameLoad is true only for
        // InGame saves, because only those saves hold unit state.
        if (SimpleSingleton<BattleQuestStarter>.GetInstance.IsSuccess) {
            MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.Data.LoadType = saveType;
            MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.Data.ShouldExecuteInGameLoad = saveType == SaveTypes.InGame;
            // go to battle scene
            SimpleSingleton<BattleQuestStarter>.GetInstance.GoToBattleScene();
        } else {
            // A failed launch clears the save so the same broken save is not offered again.
            ClearSave();
            DialogManager.OpenDialog_OK(Localization.Get("ERROR_MSG_LOAD_FAILURE"), null);
        }
    }

    /// <summary>
    /// Returns an empty string when no save exists, including after ClearSave blanks it.
    /// </summary>
    public string GetSavedQuestUUID() {
        return PlayerPrefsHelper.GetStringValue(KEY_QuestUUID, string.Empty);
    }

    public int GetSavedBattleMapIndex() {
        // Returns 0 when missing, the same value written for saves made outside battle.
        return PlayerPrefsHelper.GetIntValue(KEY_BattleMapIndex, 0);
    }

    /// <summary>
    /// Returns null when no statistics are stored.
    /// </summary>
    public BattleStatisticsManager.StatisticData GetSavedBattleStatsData() {
        BattleStatisticsManager.StatisticData data = null;
        string savedData = PlayerPrefsHelper.GetStringValue(KEY_BattleStatistics, string.Empty);

        if(!string.IsNullOrEmpty(savedData)) {
            data = JsonSerializer.Decode<BattleStatisticsManager.StatisticData>(savedData);
        }

        return data;
    }

    /// <summary>
    /// Returns an empty list, not null, when nothing is stored.
    /// </summary>
    public List<MasterData_DropObject> GetSavedDrops() {
        List<MasterData_DropObject> dropList = new List<MasterData_DropObject>();

        string drops = PlayerPrefsHelper.GetStringValue(KEY_DropData, string.Empty);

        if(!string.IsNullOrEmpty(drops)) {
            // Each element must decode to a Hashtable for the cast below to work.
            var ht = JsonSerializer.Decode<ArrayList>(drops);

            for(int i = 0; i < ht.Count; i++) {
                var itemHt = (Hashtable)ht[i];

                MasterData_DropObject drop = new MasterData_DropObject();
                drop.LoadData(itemHt);
                dropList.Add(drop);
            }
        }

        return dropList;
    }

    /// <summary>
    /// Returns 0 when no count is stored.
    /// </summary>
    public int GetSavedObjectiveItemCount() {
        return PlayerPrefsHelper.GetIntValue(KEY_DropObjectiveCount, 0);
    }

    /// <summary>
    /// Same decode pattern as GetSavedDrops; returns an empty list when nothing is stored.
    /// </summary>
    public List<MasterData_Quest_Campaign> GetSavedCampaigns() {
        List<MasterData_Quest_Campaign> campaignList = new List<MasterData_Quest_Campaign>();

        string campaigns = PlayerPrefsHelper.GetStringValue(KEY_QuestCampaigns, string.Empty);

        if(!string.IsNullOrEmpty(campaigns)) {
            var ht = JsonSerializer.Decode<ArrayList>(campaigns);

            for(int i = 0; i < ht.Count; i++) {
                var itemHt = (Hashtable)ht[i];

                MasterData_Quest_Campaign campaign = new MasterData_Quest_Campaign();
                campaign.LoadData(itemHt);
                campaignList.Add(campaign);
            }
        }

        return campaignList;
    }

	/// <summary>
	/// Does everything needed to clear the save
	/// </summary>
	public void ClearSave() {
        // Only the flags and the UUID are reset. Other keys stay behind but are unreachable
        // because HasValidSave now fails.
        PlayerPrefsHelper.SetBoolValue(KEY_HasSave, false);
        PlayerPrefsHelper.SetBoolValue(KEY_IsValid, false);
        PlayerPrefsHelper.SetStringValue(KEY_QuestUUID, string.Empty);
	}
	
	/// <summary>
	/// One passive effect stored as integers: the effect type as its enum value, and the times and
	/// value as rounded thousandths.
	/// </summary>
	[Serializable]
	public class CharacterPassive {
		public long effectType = 0;
        public long effectTime = 0;
		public long effectTickTime = 0;
		public long effectValue = 0;
	}
}
