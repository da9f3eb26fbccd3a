using System;
using System.Collections.Generic;
using Models;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Actions = BattleTutorialManager.Actions;
using Steps = TutorialManager.TutorialSteps;

/// <summary>
/// The World collection turns off parallel runs, which these tests need because every one of them
/// works on the same static engine and singleton state.
/// </summary>
[Collection("World")]
public class BattleFlowTests : ServerTest
{
	// A player past the tutorial.
	public BattleFlowTests()
	{
		BootAndRestart(user => user["tutorial"] = ApiConstants.TUTORIAL_END_STEP);
	}

	/// <summary>
	/// Emulates closing and reopening the game for the same player: the engine is emptied and both
	/// hosts boot again, while the server's copy of the player stays as it was.
	/// </summary>
	static void Restart()
	{
		EngineLoop.Reset();
		GameHost.Boot();
		DataHost.Boot();
	}

	/// <summary>
	/// These are getters rather than cached fields, so each read finds the singletons as they are
	/// now, including the new ones created after Restart.
	/// </summary>
	static MasterDataContainer MasterData { get { return WebModelData.GetInstance.MasterData; } }
	static CurrentQuestModel Quest { get { return WebModelData.GetInstance.CurrentQuestModel; } }
	static BattlePhaseManager.States Phase { get { return BattlePhaseManager.GetInstance.CurrentState; } }
	static BattleMapLoader Maps { get { return BattleMapLoader.GetInstance; } }

	// Once the battle has seen them come in.
	static void KillEnemies()
	{
		EngineLoop.Step(GameHost.FrameTime);
		EnemyManager.GetInstance.ActiveEnemies.ForEach(x => x.Entity.DeathController.Kill(false, Vector3.zero));
	}

	// The first quest, left saved on its second map.
	static void ReachTheSecondMap()
	{
		BattleFlowHost.StartQuest(1);
		KillEnemies();
		// By the time the second map's enemies are in, the save for that map exists, which is what
		// the tests that start here depend on.
		BattleFlowHost.WaitForEnemies();
	}

	// The debug map test's pick of maps, which the battle plays instead of the quest's.
	static void OverrideMaps(params string[] mapNames)
	{
		GameObject overrider = new GameObject("Overrider", typeof(BattleMapOverrider));
		// Marking it DontDestroyOnLoad keeps the overrider through the scene change into the
		// battle. With a single map listed, that map is also the quest's last, so clearing it wins
		// the quest.
		UnityEngine.Object.DontDestroyOnLoad(overrider);
		overrider.GetComponent<BattleMapOverrider>().BattleMapNames.AddRange(mapNames);
	}

	[Fact]
	public void TheFirstQuestIsWonOnlyOnItsLastMapAndSavedOnReachingIt()
	{
		BattleFlowHost.StartQuest(1);
		Assert.Equal("Map_Tutorial", Maps.CurrentMapName);
		Assert.False(SaveManager.GetInstance.HasValidSave());

		KillEnemies();
		// Three frames give the battle time to judge its end condition, so a Win would already
		// show here if clearing the first map were enough.
		EngineLoop.RunFrames(3, GameHost.FrameTime);
		Assert.NotEqual(BattlePhaseManager.States.Win, Phase);
		BattleFlowHost.WaitForEnemies();
		Assert.Equal("Map_Tutorial_2", Maps.CurrentMapName);
		Assert.True(SaveManager.GetInstance.HasValidSave());

		KillEnemies();
		Run(() => Phase == BattlePhaseManager.States.Win);
	}

	[Fact]
	public void WinAndLoseMetInOneFrameIsAWin()
	{
		OverrideMaps("Map_Tutorial");
		BattleFlowHost.StartQuest(1);
		// The players' deaths meet the loss condition and the enemies' deaths meet the win
		// condition; after the one step at 690, the battle is expected to settle on Win.
		PlayerManager.GetInstance.MyDeck.Players.ForEach(x => x.Entity.DeathController.Kill(false, Vector3.zero));
		KillEnemies();
		EngineLoop.Step(GameHost.FrameTime);
		Assert.Equal(BattlePhaseManager.States.Win, Phase);
	}

	[Fact]
	public void AnUnknownObjectiveFallsBackToExtermination()
	{
		// Objective type 99 is not a known type; the battle logs an error and then plays the quest
		// as an extermination.
		MasterData.QuestMissions.GetMissionForMissionID(1).objective_type = 99;
		OverrideMaps("Map_Tutorial");
		BattleFlowHost.StartQuest(1);
		Assert.Contains("[Error] NO END GAME CONDITIONS SET !", Debug.Logs);
		EngineLoop.RunFrames(3, GameHost.FrameTime);
		Assert.Equal(BattlePhaseManager.States.Battle, Phase);

		KillEnemies();
		EngineLoop.Step(GameHost.FrameTime);
		Assert.Equal(BattlePhaseManager.States.Win, Phase);
	}

	[Fact]
	public void ARestartTakesTheSavedQuestUpWithItsUnits()
	{
		BattleFlowHost.StartQuest(1);
		EntityController unit = PlayerManager.GetInstance.MyPlayer.Entity;
		// Halving the HP and adding a passive makes the unit differ from a fresh one, so a correct
		// restore can be told apart from a reset. The HP is read before the enemies die and the
		// map changes.
		unit.CharacteristicsController.SubHP(null, unit.CharacteristicsController.MaxHP / 2, false, false, false);
		unit.PassiveController.LaunchPassiveEffect(PassiveEffectData.PassiveEffects.PARAM_ATK_Up, 60f, 0f, 20f);
		int hp = unit.CharacteristicsController.CurrHP;
		KillEnemies();
		BattleFlowHost.WaitForEnemies();

		Restart();
		// The second unit's save entry is overwritten with text that is not valid JSON, after the
		// save was written but before the game opens the main scene.
		PlayerPrefsHelper.SetStringValue("KEY_SAVE_MYDECK_PLAYER_1", "{broken");
		Assert.True(BattleFlowHost.OpenMainScene(true));
		BattleFlowHost.WaitForEnemies();
		unit = PlayerManager.GetInstance.MyPlayer.Entity;
		Assert.Equal("Map_Tutorial_2", Maps.CurrentMapName);
		Assert.Equal(hp, unit.CharacteristicsController.CurrHP);
		// The first map's one kill also comes back, so battle statistics are restored along with
		// the units.
		Assert.Equal(1, BattleStatisticsManager.GetInstance.Statistics.KillCount);
		Assert.True(unit.PassiveController.HasEffect(PassiveEffectData.PassiveEffects.PARAM_ATK_Up));
		// The broken save of the second unit is refused: it comes back whole.
		EntityCharacteristicsController second = PlayerManager.GetInstance.MyDeck.Players[1].Entity.CharacteristicsController;
		Assert.Equal(second.MaxHP, second.CurrHP);
	}

	// Entered with taps from the main scene, the battle brings the deck in with its gadgets and starts by itself.
	[Fact]
	public void AQuestEnteredFromTheMenusFightsWithTheDecksGadgets()
	{
		BattleFlowHost.StartQuest(1);
		// The first card's 100 HP and 20 ATK, and 10 HP and 5 ATK of its gadget.
		EntityCharacteristicsController first = PlayerManager.GetInstance.MyDeck.Players[0].Entity.CharacteristicsController;
		// The gadget's stats are added to the card's: 100 + 10 gives 110 HP, and 20 + 5 gives 25
		// ATK.
		Assert.Equal(new[] { 110, 25 }, new[] { first.MaxHP, first.ATK });
		Assert.Equal(2, PlayerManager.GetInstance.PlayerDecks.Count);
	}

	// The debug map test's picks fight on its map: the chosen cards as the player's deck, the support's as another.
	[Fact]
	public void TheDebugMapTestsPicksBecomeTheBattlesDecks()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(DebugHost.SceneName);
		Run(() => GameObject.Find("Go") != null);
		DebugHost.TapEntry("Map_Forest_1");
		// Each pass taps ChangeSelection and steps a frame before tapping its cards, then steps
		// again after them, so the screen has taken each change before the next tap. The first
		// pass fills the player's deck with cards 1 and 3, the second fills the support with card
		// 2.
		foreach (int[] cardIds in new[] { new[] { 1, 3 }, new[] { 2 } }) {
			DebugHost.TapButton("ChangeSelection");
			EngineLoop.Step(GameHost.FrameTime);
			Array.ForEach(cardIds, x => DebugHost.TapEntry(DebugMapSelection_PlayerDeck.GetName(MasterData.Cards.GetCardForCardId(x))));
			EngineLoop.Step(GameHost.FrameTime);
		}
		DebugHost.TapButton("Go");
		BattleFlowHost.WaitForEnemies();
		// For each deck in order, its units' data ids joined by spaces.
		Assert.Equal(new[] { "1 3", "2" }, PlayerManager.GetInstance.PlayerDecks.ConvertAll(x => string.Join(" ", x.Players.ConvertAll(y => y.Entity.ModelCharacter.data_id))));
	}

	// Both maps cleared: the server counts the win, the next quest opens and the game is back in the main scene.
	[Fact]
	public void AWonQuestReachesTheServerOpensTheNextQuestAndLeavesNoSave()
	{
		ReachTheSecondMap();
		KillEnemies();
		// Returning to the main scene is not enough on its own; the wait goes on until
		// WorldManager is ready, so that the server update and the quest unlock have been made
		// before they are checked.
		Run(() => SceneHelper.IsCurrentSceneName(MenuTutorialHost.MainSceneName) && WorldManager.GetInstance.IsReady);
		Assert.Equal(1, (int)ServerUser["quest"][0]["win_cnt"]);
		Assert.True(MasterData.Quests.GetQuestForID(2).IsUnlocked);
		Assert.False(SaveManager.GetInstance.HasValidSave());
	}

	// Lost, the battle waits for a continue: once continued it goes on; lost again and not continued in time, it ends.
	[Fact]
	public void ALostQuestLeavesNoSaveAndOpensNothing()
	{
		ReachTheSecondMap();
		// This kills the players of every deck, the support deck's included, so that the loss
		// condition is met.
		Action killPlayers = () => PlayerManager.GetInstance.PlayerDecks.ForEach(x => x.Players.ForEach(y => y.Entity.DeathController.Kill(false, Vector3.zero)));
		killPlayers();
		Run(() => Phase == BattlePhaseManager.States.Lose);
		Run(() => BattleUIController.GetInstance.ContinueButton.gameObject.activeSelf);
		EngineLoop.Tap(BattleUIController.GetInstance.ContinueButton.gameObject);
		// The run lasts five frames longer than the continue window, so the battle is seen to go
		// on after a continue. For instance, 10 s at 0.1 s a frame would give 100 + 5 = 105
		// frames. The empty quest list shows that nothing has been reported to the server yet.
		EngineLoop.RunFrames((int)(BattleSceneController.GetInstance.ContinueSeconds / GameHost.FrameTime) + 5, GameHost.FrameTime);
		Assert.Empty((JArray)ServerUser["quest"]);
		killPlayers();
		Run(() => BattleSceneController.GetInstance.IsEnding);
		EngineLoop.Step(GameHost.FrameTime);
		// Once the battle is ending, the continue button is not offered again.
		Assert.False(BattleUIController.GetInstance.ContinueButton.gameObject.activeSelf);
		Run(() => SceneHelper.IsCurrentSceneName(MenuTutorialHost.MainSceneName) && WorldManager.GetInstance.IsReady);
		// Being continued once and lost twice, the battle counts on the server as one play and no
		// wins.
		Assert.Equal(new[] { 1, 0 }, new[] { (int)ServerUser["quest"][0]["total_cnt"], (int)ServerUser["quest"][0]["win_cnt"] });
		Assert.False(MasterData.Quests.GetQuestForID(2).IsUnlocked);
		Assert.False(SaveManager.GetInstance.HasValidSave());
	}

	// The next run turns the saved quest down and starts anew: the old save is no longer offered.
	[Fact]
	public void StartingAnotherQuestInvalidatesTheOldSave()
	{
		ReachTheSecondMap();
		Restart();
		BattleFlowHost.StartQuest(1);
		Assert.False(SaveManager.GetInstance.HasValidSave());
	}

	[Fact]
	public void AnExpiredOrHalfWrittenSaveIsRefusedAndCleared()
	{
		ReachTheSecondMap();
		SaveManager save = SaveManager.GetInstance;
		// Moving the saved server time an hour back makes the save expired, and the saved quest id
		// reads as empty.
		PlayerPrefsHelper.SetLongValue("KEY_SAVE_SERVER_TIME", ApiManager.GetCurrentServerTimeStamp() - 3600);
		Assert.False(save.HasValidSave());
		Assert.Equal("", save.GetSavedQuestUUID());

		UnityEngine.Object.Destroy(BattleDropManager.GetInstance);
		// With the drop manager destroyed, the save process stops partway with a
		// NullReferenceException; whatever it wrote before that point must not count as a valid
		// save.
		Assert.Throws<NullReferenceException>(() => save.DoSaveProcess());
		Assert.False(save.HasValidSave());
		Assert.Equal("", save.GetSavedQuestUUID());
	}

	// Quest 3: survive 60 s; defeat every enemy, find a treasure, clear within 180 s.
	[Fact]
	public void TheQuestsSubMissionsAreJudgedAtTheEndOfTheBattle()
	{
		OverrideMaps("Map_Castle_1");
		// Setting unlock_quest_id to 0 lets quest 3 start without an earlier quest having been
		// won.
		MasterData.Quests.GetQuestForID(3).unlock_quest_id = 0;
		BattleFlowHost.StartQuest(3);
		List<ASubMission> subMissions = BattleSubMissionManager.GetInstance.subMissions;
		// Evaluates every sub-mission again at each call, in list order.
		Func<bool[]> judge = () => subMissions.ConvertAll(x => x.IsSuccess()).ToArray();
		EngineLoop.Step(GameHost.FrameTime);
		// After one frame, every enemy is still alive and no treasure has been found, while the
		// 180 s limit still holds: false, false, true.
		Assert.Equal(new[] { false, false, true }, judge());

		// The enemy drops its group's treasure, which the fighter picks up before the end.
		KillEnemies();
		// The wait also requires the drop object to be gone, which means the fighter has picked it
		// up.
		Run(() => Phase == BattlePhaseManager.States.Win && UnityEngine.Object.FindObjectOfType<BattleDropObject>() == null);
		BattleStatisticsManager.StatisticData statistics = BattleStatisticsManager.GetInstance.Statistics;
		Assert.Equal(new[] { 1, 1 }, new[] { statistics.TotalTreasure, statistics.TakenTreasure });
		Assert.Equal(new[] { true, true, true }, judge());
	}

	// The quest asks for one item 3, which the enemy drops: it is won once the fighter has picked it up.
	[Fact]
	public void AnItemQuestIsWonByPickingUpItsItems()
	{
		MasterData_Quest_Mission mission = MasterData.QuestMissions.GetMissionForMissionID(1);
		mission.objective_type = (int)MasterData_Quest_Mission.ObjectiveTypes.ItemCollection;
		mission.value1 = 1;
		mission.value2 = 3;
		// Turning the first drop object into an item makes the enemy drop the item the quest asks
		// for.
		MasterData.DropObjects.DropObjects[0].object_type = (int)ApiConstants.ObjectTypes.Item;
		OverrideMaps("Map_Tutorial");
		BattleFlowHost.StartQuest(1);
		KillEnemies();
		EngineLoop.Step(GameHost.FrameTime);
		// Killing the enemy does not yet win an item quest; the win comes only once the dropped
		// item has been picked up.
		Assert.Equal(BattlePhaseManager.States.Battle, Phase);
		Run(() => Phase == BattlePhaseManager.States.Win);
		Assert.Equal(1, BattleDropManager.GetInstance.ObjectiveItemCount);
	}

	[Fact]
	public void AnUnknownSubMissionTypeIsSkipped()
	{
		// Type 5 is not a known sub-mission type; the new entry is placed in quest 3's first slot.
		MasterData.QuestSubMissions.SubMissions.Add(new MasterData_Quest_SubMission { sub_mission_id = 50, type = 5 });
		MasterData.Quests.GetQuestForID(3).sub_mission_id_1 = 50;
		Quest.SelectedQuest = MasterData.Quests.GetQuestForID(3);
		new GameObject("Battle", typeof(BattleSubMissionManager));

		// The unknown first slot is skipped, and the other two keep their indices 2 and 3.
		Assert.Equal(new[] { 2, 3 }, BattleSubMissionManager.GetInstance.subMissions.ConvertAll(x => x.Index));
	}

	// The next run of a player at the tutorial step: the main scene starts its battle; taps through its hints until the condition holds.
	void PlayTutorialBattle(Steps step, Func<bool> until)
	{
		// The step is written to the server before Restart, so the new login reads it.
		ServerUser["tutorial"] = (int)step;
		Restart();
		BattleFlowHost.WaitForEnemies();
		MenuTutorialHost.Play(until);
	}

	static TutorialUIController TutorialUI { get { return TutorialUIController.GetInstance; } }
	static Actions CurrentAction { get { return BattleTutorialManager.GetInstance.GetCurrentAction(); } }

	static bool Shows(string key)
	{
		// Compares against the localized text, so the check holds only while the tutorial frame is
		// open and showing that entry.
		return TutorialUI.Frame.gameObject.activeSelf && TutorialUI.ContentText.text == Localization.Get(key);
	}

	[Fact]
	public void TheFirstBattleTutorialTeachesMovingThenAttacking()
	{
		PlayTutorialBattle(Steps.Battle_001, () => CurrentAction == Actions.Move);
		BattleTutorialManager.GetInstance.SetActionCompleted(Actions.Attack);
		// Completing Attack before Move leaves the tutorial on Move.
		EngineLoop.Step(GameHost.FrameTime);
		Assert.Equal(Actions.Move, CurrentAction);

		BattleTutorialManager.GetInstance.SetActionCompleted(Actions.Move);
		MenuTutorialHost.Play(() => CurrentAction == Actions.Attack);
		BattleTutorialManager.GetInstance.SetActionCompleted(Actions.Attack);
		MenuTutorialHost.Play(() => Shows("tutorial_battle001_end_001"));
		Assert.Equal(Actions.None, CurrentAction);
		// The localized text differs from its key, so Shows found a real translation and not the
		// raw key.
		Assert.NotEqual("tutorial_battle001_end_001", TutorialUI.ContentText.text);

		// Won, the battle ends the tutorial's step and goes back to the main scene.
		MenuTutorialHost.Play(() => !TutorialUI.Frame.gameObject.activeSelf);
		KillEnemies();
		BattleFlowHost.WaitForEnemies();
		KillEnemies();
		Run(() => SceneHelper.IsCurrentSceneName(MenuTutorialHost.MainSceneName));
		// Killing the enemies twice clears both of the tutorial quest's maps; winning then moves
		// the server's tutorial step on to ADV_001.
		Assert.Equal((int)Steps.ADV_001, (int)ServerUser["tutorial"]);
	}

	[Fact]
	public void TheTutorialMapEndsTheMoveAndAttackStepsAsThePlayerWalksUpAndFights()
	{
		PlayTutorialBattle(Steps.Battle_001, () => CurrentAction == Actions.Move);
		// Passing PlayerTap means the steps end through the player's own taps, not through
		// SetActionCompleted.
		MenuTutorialHost.Play(() => CurrentAction == Actions.Attack, other: MenuTutorialHost.PlayerTap);
		Assert.Equal(1, EnemyManager.GetInstance.ActiveEnemies.Count);
		MenuTutorialHost.Play(() => Shows("tutorial_battle001_end_001"), other: MenuTutorialHost.PlayerTap);
	}

	[Fact]
	public void TheSecondBattleTutorialPointsAtTheInputMode()
	{
		PlayTutorialBattle(Steps.Battle_002, () => TutorialUI.TapTarget != null);
		Assert.Equal(BattleUIController.GetInstance.InputModeContainer.transform, TutorialUI.TapTarget);
		MenuTutorialHost.Play(() => Shows("tutorial_battle002_input_007"));
	}

	[Fact]
	public void TheThirdBattleTutorialWaitsForTheBossAndAdvisesInManualControl()
	{
		bool shown = false;
		// The |= keeps shown true once the advice has appeared, so the condition can still hold
		// later, after the frame has closed.
		PlayTutorialBattle(Steps.Battle_003, () => (shown |= Shows("tutorial_battle003_input_003")) && !TutorialUI.Frame.gameObject.activeSelf);
		BattleGameManager.GetInstance.CurrentInputType = BattleGameManager.PlayerInputTypes.Auto;
		// Before the boss appears, switching to Auto over 30 frames brings up no advice.
		EngineLoop.RunFrames(30, GameHost.FrameTime);
		Assert.False(TutorialUI.Frame.gameObject.activeSelf);

		BattleTutorialManager.GetInstance.SetActionCompleted(Actions.BossSpawn);
		MenuTutorialHost.Play(() => Shows("tutorial_battle003_boss_005"));
		// The boss advice switches the input type back to Manual.
		Assert.Equal(BattleGameManager.PlayerInputTypes.Manual, BattleGameManager.GetInstance.CurrentInputType);
		MenuTutorialHost.Play(() => BattleGameManager.GetInstance.CurrentInputType == BattleGameManager.PlayerInputTypes.Auto);
		Assert.False(TutorialUI.Frame.gameObject.activeSelf);
	}
}
