// The battle flow's part of the start: the first quest on its two maps, entered from the main scene's quest menus and
// run by the battle scene itself. A run that reaches the second map leaves the quest saved there; the next run's main
// scene takes it up and the battle plays it to its end.
using System;
using UnityEngine;

public static class BattleFlowHost
{
	public const int EnemyModelId = 201;


	// The quest's battle scene: the battle's and the enemies' parts, the quest's flow and tutorials, the map of each map
	// group with its level design and one enemy, then the map loader, which puts the first map in place; the decks come
	// in on its spawn points.
	static void BuildScene()
	{
		BattleHost.BuildScene();
		AIHost.BuildScene(EnemyModelId);
		GameObject flow = new GameObject("BattleFlow", typeof(BattleSubMissionManager), typeof(BattleNetworkManager),
			typeof(EndGameWatcher), typeof(SaveManager), typeof(TutorialManager), typeof(BattleTutorialManager), typeof(BattleSceneController));
		MenuTutorialHost.Fill(flow.GetComponent<TutorialManager>(), flow);
		BattleTutorialManager tutorials = flow.GetComponent<BattleTutorialManager>();
		tutorials.SubTutorial_001 = GameHost.Child(flow, "Tutorial001", typeof(SubTutorial_Battle001)).GetComponent<SubTutorial_Battle001>();
		GameHost.Child(flow, "Tutorial002", typeof(SubTutorial_Battle002));
		tutorials.SubTutorial_003 = GameHost.Child(flow, "Tutorial003", typeof(SubTutorial_Battle003)).GetComponent<SubTutorial_Battle003>();
		GameObject tutorialUI = new GameObject("TutorialUI", typeof(RectTransform));
		tutorialUI.SetActive(false);
		MenuTutorialHost.Fill(tutorialUI.AddComponent<TutorialUIController>(), tutorialUI);
		tutorialUI.SetActive(true);
		foreach (Models.MasterData_MapGroup mapGroup in WebModelData.GetInstance.MasterData.MapGroups.MapGroups) {
			EngineLoop.RegisterResource(BattleMapLoader.MapResourceFolder + mapGroup.map_id, AIHost.NewLevelMap(mapGroup.map_id, EnemyModelId));
		}
		GameHost.Child(flow, "Maps", typeof(BattleMapLoader));
	}

	// The battle scene, which the game loads by name.
	public static void RegisterScenes()
	{
		EngineLoop.RegisterScene(BattleQuestStarter.BattleSceneName, BuildScene);
	}

	public static Transform Shown<T>(Func<T, Transform> part) where T : UnityEngine.Object
	{
		T menu = UnityEngine.Object.FindObjectOfType<T>();
		return menu == null ? null : part(menu);
	}

	// Taps the control once its menu is shown and done opening.
	public static void Tap(string what, Func<Transform> control)
	{
		Transform shown = null;
		GameHost.Run(() => (shown = control()) != null && shown.gameObject.activeInHierarchy && !UIMenuManager.GetInstance.IsOpeningMenu, "show " + what);
		EngineLoop.Tap(shown.gameObject);
	}

	// Enters the quest as a player does from the main scene (turning down a saved quest that it offers): the quest menu,
	// the main quests, the quest, playing alone, the first support and the start, until the first map's enemy is out.
	public static void StartQuest(int questId)
	{
		OpenMainScene(false);
		string questName = WebModelData.GetInstance.MasterData.Quests.GetQuestForID(questId).name;
		Tap("the quest menu", () => Shown<MainUI_PortalController>(x => x.QuestButton));
		Tap("the main quests", () => Shown<MainUI_QuestCategoryController>(x => x.MainQuestButton));
		Tap(questName, () => Shown<MainUI_QuestSelectionController>(x => x.CurrentQuests.ConvertAll(y => y.transform).Find(y => y.name == questName)));
		Tap("playing alone", () => Shown<MainUI_QuestConfirmationController>(x => x.SoloButton.transform));
		Tap("a support", () => Shown<MainUI_SupportSelectionController>(x => x.Supports.Count > 0 ? x.Supports[0].transform : null));
		Tap("the start", () => Shown<MainUI_DeckSelectionController>(x => x.StartButton.transform));
		WaitForEnemies();
	}

	// The main scene, where the game offers a quest left saved: the player takes it up or turns it down. True if offered.
	public static bool OpenMainScene(bool takeUp)
	{
		MenuTutorialHost.LoadMainScene();
		EngineLoop.RunFrames(5, GameHost.FrameTime);
		DialogYESNOController offer = UnityEngine.Object.FindObjectOfType<DialogYESNOController>();
		if (offer == null || !offer.IsOpen) {
			return false;
		}
		EngineLoop.Tap((takeUp ? offer.YESButton : offer.NOButton).gameObject);
		EngineLoop.Step(GameHost.FrameTime);
		return true;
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

	// The start's part once the player is past the tutorial, in automatic control: the first run leaves the battle once the
	// quest is saved on the second map, the next one plays the saved quest to its end, judges its sub-missions and is back
	// in the main scene.
	public static void Show()
	{
		if (WebModelData.GetInstance.UserInfos.tutorial < ApiConstants.TUTORIAL_END_STEP) {
			Debug.Log("Host: the tutorial is not over; the quests wait for it");
			return;
		}
		bool isSaved = OpenMainScene(true);
		if (isSaved) {
			Debug.Log("Host: the game offers a saved quest; the player takes it up");
			WaitForEnemies();
			Debug.Log("Host: back on " + BattleMapLoader.GetInstance.CurrentMapName + " with " + Units());
		}
		else {
			StartQuest(1);
		}
		BattleHost.Tap(BattleUIController.GetInstance.SwitchButton.gameObject);
		Debug.Log("Host: the player switches to " + PlayerManager.GetInstance.MyPlayer.Entity.ModelCharacter.MasterCard.card_name);
		BattleHost.TapAutomatic();
		if (!isSaved) {
			GameHost.Run(() => BattleMapLoader.GetInstance.CurrentMapIndex > 0 && BattlePhaseManager.GetInstance.IsInBattle, "reach the second map", 30000);
			Debug.Log("Host: left the battle on " + BattleMapLoader.GetInstance.CurrentMapName + " with " + Units());
			return;
		}
		GameHost.Run(() => !BattlePhaseManager.GetInstance.IsInBattle, "end the battle", 30000);
		Debug.Log("Host: quest " + BattlePhaseManager.GetInstance.CurrentState + " on " + BattleMapLoader.GetInstance.CurrentMapName);
		foreach (ASubMission subMission in BattleSubMissionManager.GetInstance.subMissions) {
			Debug.Log("Host: sub-mission " + subMission.Index + " \"" + subMission.SubMissionData.name + "\": " + (subMission.IsSuccess() ? "cleared" : "missed"));
		}
		GameHost.Run(() => SceneHelper.IsCurrentSceneName(MenuTutorialHost.MainSceneName) && WorldManager.GetInstance.IsReady, "go back to the main scene");
		Debug.Log("Host: back in the main scene; quests open: " + string.Join(", ", WebModelData.GetInstance.MasterData.Quests.Quests.FindAll(x => x.IsUnlocked).ConvertAll(x => x.name)));
	}
}
