// The multiplayer start: a new player plays the tutorial, which clears the first quest, then picks the first multiplayer
// quest in the main scene's menus and plays it with others, over the Photon relay that the first copy of the program on
// this machine hosts. The game matches the room, runs its flow and its battle; the host taps the multiplayer choice and
// steps frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Models;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class MultiHost
{
	// Wall-clock milliseconds a frame takes, so that two copies play at the same pace (twice real time).
	public const int FrameMilliseconds = 16;
	// The copy that does not host the relay taps a little later, so that the two do not each make a room.
	public const float LaterTapSeconds = 3f;
	public const float QuestSeconds = 240f;

	public static MasterData_Quest FirstMultiQuest()
	{
		return WebModelData.GetInstance.MasterData.Quests.Quests.Find(q => q.MultiType != MasterData_Quest.MultiTypes.SoloOnly);
	}

	// Steps frames at the shared pace until the condition holds; false when the time is up first.
	static bool Paced(Func<bool> condition, float seconds)
	{
		for (int frame = 0; frame < seconds / GameHost.FrameTime; frame++) {
			if (condition()) {
				return true;
			}
			EngineLoop.Step(GameHost.FrameTime);
			Thread.Sleep(FrameMilliseconds);
		}
		return condition();
	}

	public static int Run(string dataPath)
	{
		string ownPath = dataPath + "-multi-" + Environment.ProcessId;
		EngineLoop.SetPersistentDataPath(ownPath);
		try {
			DataHost.StartServer();
			GameHost.Boot();
			DataHost.Boot();
			// The new player plays the tutorial, whose battles clear the quest before the multiplayer one.
			MenuTutorialHost.Show();
			Play();
		}
		finally {
			PhotonRelay.Stop();
			Directory.Delete(ownPath, true);
		}
		Debug.Log("Multi: done at frame " + Time.frameCount + ", " + Time.time.ToString("0.00") + " s");
		return 0;
	}

	static void Play()
	{
		PhotonClient.Local.ViaRelay = true;
		bool hostsRelay = PhotonRelay.Start(GameConfig.PhotonURL, 5055);
		DebugHost.NewDebugMenu();
		GUILayout.SetToggle("DEBUG", true);
		GUILayout.SetButton("NETWORK", true);
		BattleFlowHost.OpenMainScene(false);
		MasterData_Quest quest = FirstMultiQuest();
		BattleFlowHost.Tap("the quest menu", () => BattleFlowHost.Shown<MainUI_PortalController>(x => x.QuestButton));
		BattleFlowHost.Tap("the main quests", () => BattleFlowHost.Shown<MainUI_QuestCategoryController>(x => x.MainQuestButton));
		BattleFlowHost.Tap(quest.name, () => BattleFlowHost.Shown<MainUI_QuestSelectionController>(x => x.CurrentQuests.Find(y => y.name == quest.name) == null ? null : x.CurrentQuests.Find(y => y.name == quest.name).transform));
		if (!hostsRelay) {
			Paced(() => false, LaterTapSeconds);
		}
		BattleFlowHost.Tap("playing with others", () => BattleFlowHost.Shown<MainUI_QuestConfirmationController>(x => x.MultiButton.transform));
		Debug.Log("Multi: matchmaking for " + quest.name + (hostsRelay ? ", hosting the relay on " + GameConfig.PhotonURL : " through another copy's relay"));

		if (!Paced(() => SceneHelper.IsCurrentSceneName(BattleQuestStarter.BattleSceneName) && WorldManager.GetInstance.IsReady, NetworkManager.TimeOut_Matchmaking + 30f)) {
			Debug.LogError("Multi: no quest started");
			return;
		}
		Debug.Log("Multi: in room " + PhotonNetwork.room.name + " of quest " + WebModelData.GetInstance.CurrentQuestModel.SelectedQuest.name + " as " + PhotonNetwork.player
			+ (NetworkManager.IsMasterClient ? ", master client" : "") + " with " + (PhotonNetwork.room.playerCount - 1) + " other(s)");
		foreach (PlayerDeck deck in PlayerManager.GetInstance.PlayerDecks) {
			deck.Players.ForEach(BattleHost.LogFighter);
		}
		BattleHost.TapAutomatic();
		BattlePhaseManager.States verdict = BattlePhaseManager.States.None;
		BattlePhaseManager.GetInstance.OnChangePhase += phase => {
			if (phase == BattlePhaseManager.States.Win || phase == BattlePhaseManager.States.Lose) {
				verdict = phase;
			}
		};
		HashSet<AEntityContainer> logged = new HashSet<AEntityContainer>();
		Paced(() => {
			EnemyManager.GetInstance.ActiveEnemies.FindAll(logged.Add).ForEach(BattleHost.LogFighter);
			return verdict != BattlePhaseManager.States.None;
		}, QuestSeconds);
		Debug.Log("Multi: the quest ends " + verdict + " at " + Time.time.ToString("0.0") + " s on map " + (BattleMapLoader.GetInstance.CurrentMapIndex + 1)
			+ "; the master client changed during it: " + BattleNetworkManager.GetInstance.ChangedMasterClient);
		Debug.Log("Multi: network panel | " + string.Join(" | ", GUILayout.Labels));
		Paced(() => SceneManager.GetActiveScene().name == MenuTutorialHost.MainSceneName && WorldManager.GetInstance.IsReady, 30f);
		if (hostsRelay && !Paced(() => PhotonRelay.LinkCount == 0, 60f)) {
			Debug.Log("Multi: the other copies are still linked; the relay stops");
		}
	}
}
