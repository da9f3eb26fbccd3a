// The battle flow's part of the start: the first quest on its two maps, won on its mission and judged on its
// sub-missions. A run that reaches the second map leaves the quest saved there; the next run takes it up.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BattleFlowHost
{
	public const int EnemyModelId = 201;


	// The quest's battle scene: the battle's and the enemies' parts, the quest's flow and tutorials, then the map
	// loader, which puts the first map in place; the decks come in on its spawn points.
	static void BuildScene()
	{
		BattleHost.BuildScene();
		AIHost.BuildScene(EnemyModelId);
		GameObject flow = new GameObject("BattleFlow", typeof(BattleDropManager), typeof(BattleSubMissionManager), typeof(BattleNetworkManager),
			typeof(EndGameWatcher), typeof(SaveManager), typeof(TutorialManager), typeof(BattleTutorialManager));
		BattleTutorialManager tutorials = flow.GetComponent<BattleTutorialManager>();
		tutorials.SubTutorial_001 = GameHost.Child(flow, "Tutorial001", typeof(SubTutorial_Battle001)).GetComponent<SubTutorial_Battle001>();
		GameHost.Child(flow, "Tutorial002", typeof(SubTutorial_Battle002));
		tutorials.SubTutorial_003 = GameHost.Child(flow, "Tutorial003", typeof(SubTutorial_Battle003)).GetComponent<SubTutorial_Battle003>();
		GameObject tutorialUI = new GameObject("TutorialUI", typeof(RectTransform));
		tutorialUI.SetActive(false);
		MenuTutorialHost.Fill(tutorialUI.AddComponent<TutorialUIController>(), tutorialUI);
		tutorialUI.SetActive(true);
		GameHost.Child(flow, "Maps", typeof(BattleMapLoader));
		SpawnDecks();
		new GameObject("BattleStart", typeof(BattleStartHolder));
	}

	// The battle scene, and the map of each map group with its level design and one enemy.
	public static void RegisterScenes()
	{
		EngineLoop.RegisterScene(BattleQuestStarter.BattleSceneName, BuildScene);
		foreach (Models.MasterData_MapGroup mapGroup in WebModelData.GetInstance.MasterData.MapGroups.MapGroups) {
			EngineLoop.RegisterResource(BattleMapLoader.MapResourceFolder + mapGroup.map_id, AIHost.NewLevelMap(mapGroup.map_id, EnemyModelId));
		}
	}

	// The quest's deck on the first spawn point, each support's on the next; a resumed quest's units take their saved state.
	static void SpawnDecks()
	{
		Models.CurrentQuestModel quest = WebModelData.GetInstance.CurrentQuestModel;
		PlayerManager players = PlayerManager.GetInstance;
		players.SpawnDeck(Fighters(quest.CurrentDeck.PlayerOwner), 0, true).SetOwnerModel(quest.CurrentDeck.PlayerOwner);
		foreach (Models.PlayerInfoModel support in quest.SelectedSupports) {
			players.SpawnDeck(Fighters(support), players.PlayerDecks.Count, false).SetOwnerModel(support);
		}
		if (quest.Data.ShouldExecuteInGameLoad) {
			SaveManager.GetInstance.DoInGameLoadProcess();
		}
	}

	static List<Models.BattleCharacterModel> Fighters(Models.PlayerInfoModel owner)
	{
		return owner.characters.ConvertAll(x => (Models.BattleCharacterModel)new Models.PlayerCharacterModel(
			WebModelData.GetInstance.MasterData.Cards.GetCardForCardId(x.card_id), x.level, x.character_level, x.luck));
	}

	// What the home scene holds to start a quest or take a saved one up; the player is past the tutorial.
	public static SaveManager QuestStarter()
	{
		WebModelData.GetInstance.UserInfos.tutorial = ApiConstants.TUTORIAL_END_STEP;
		if (!BattleQuestStarter.HasInstance()) {
			new GameObject("QuestStarter", typeof(BattleQuestStarter), typeof(SaveManager), typeof(TutorialManager));
		}
		return SaveManager.GetInstance;
	}

	// Starts the quest on the server and enters its battle, until the first map's enemy is out.
	public static void StartQuest(int questId)
	{
		RegisterScenes();
		QuestStarter();
		WebModelData.GetInstance.CurrentQuestModel.SelectedQuest = WebModelData.GetInstance.MasterData.Quests.GetQuestForID(questId);
		BattleQuestStarter.GetInstance.LaunchBattleQuest(false);
		GameHost.Run(() => BattleQuestStarter.GetInstance.IsSuccess, "start quest " + questId);
		BattleQuestStarter.GetInstance.GoToBattleScene();
		WaitForEnemies();
	}

	// Takes the saved quest up and enters its battle on the saved map.
	public static void ResumeQuest()
	{
		RegisterScenes();
		QuestStarter().DoLoadProcess();
		WaitForEnemies();
	}

	public static void WaitForEnemies()
	{
		GameHost.Run(() => EnemyManager.HasInstance() && BattlePhaseManager.GetInstance.IsInBattle && EnemyManager.GetInstance.ActiveEnemies.Exists(x => x.IsValid()), "meet the map's enemies");
	}

	static string Units()
	{
		return string.Join(", ", PlayerManager.GetInstance.MyDeck.Players.ConvertAll(x => x.Entity.ModelCharacter.MasterCard.card_name
			+ " HP " + x.Entity.CharacteristicsController.CurrHP + "/" + x.Entity.CharacteristicsController.MaxHP).ToArray());
	}

	// The start's part, in automatic control: the first run leaves the battle once the quest is saved on the second map,
	// the next one plays the saved quest to its end and judges its sub-missions.
	public static void Show()
	{
		bool isSaved = QuestStarter().HasValidSave();
		if (isSaved) {
			Debug.Log("Host: a quest was saved; taking it up");
			ResumeQuest();
			Debug.Log("Host: back on " + BattleMapLoader.GetInstance.CurrentMapName + " with " + Units());
		}
		else {
			StartQuest(1);
		}
		BattleGameManager.GetInstance.CurrentInputType = BattleGameManager.PlayerInputTypes.Auto;
		if (!isSaved) {
			GameHost.Run(() => BattleMapLoader.GetInstance.CurrentMapIndex > 0 && BattlePhaseManager.GetInstance.IsInBattle, "reach the second map", 30000);
			Debug.Log("Host: left the battle on " + BattleMapLoader.GetInstance.CurrentMapName + " with " + Units() + ", quest saved: " + SaveManager.GetInstance.HasValidSave());
			return;
		}
		GameHost.Run(() => !BattlePhaseManager.GetInstance.IsInBattle, "end the battle", 30000);
		Debug.Log("Host: quest " + BattlePhaseManager.GetInstance.CurrentState + " on " + BattleMapLoader.GetInstance.CurrentMapName);
		foreach (ASubMission subMission in BattleSubMissionManager.GetInstance.subMissions) {
			Debug.Log("Host: sub-mission " + subMission.Index + " \"" + subMission.SubMissionData.name + "\": " + (subMission.IsSuccess() ? "cleared" : "missed"));
		}
		SaveManager.GetInstance.ClearSave();
	}
}

// Starts the battle once the scene is ready, as the battle scene's loader would, and offers the battle tutorials their start.
public class BattleStartHolder : MonoBehaviour
{
	System.Collections.IEnumerator Start()
	{
		foreach (ABattleTutorialController tutorial in FindObjectsOfType<ABattleTutorialController>()) {
			tutorial.TryStartProcess();
		}
		while (!WorldManager.GetInstance.IsReady) {
			yield return null;
		}
		BattlePhaseManager.GetInstance.ChangePhase(BattlePhaseManager.States.Start);
		BattlePhaseManager.GetInstance.ChangePhase(BattlePhaseManager.States.Battle);
	}
}
