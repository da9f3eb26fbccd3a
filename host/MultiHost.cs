// The multiplayer start: joins the first multiplayer quest's room through NetworkManager, over the Photon relay that
// the first copy of the program on this machine hosts, and fights its battle with whoever joins, logging what they do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Models;
using UnityEngine;

public static class MultiHost
{
	// The network manager's view is a scene view: the same id for every player.
	public const int NetworkManagerViewID = 1;
	// Wall-clock milliseconds a frame takes, so that two copies play at the same pace (twice real time).
	public const int FrameMilliseconds = 16;
	public const float WaitForPlayerSeconds = 60f;
	public const float BattleSeconds = 90f;

	// The network manager as its prefab holds it: its view and the RPC queue beside it.
	public static NetworkManager NewNetworkManager()
	{
		GameObject go = new GameObject("NetworkManager");
		go.AddComponent<PhotonView>().viewID = NetworkManagerViewID;
		go.AddComponent<RPCMessagingQueueController>();
		return go.AddComponent<NetworkManager>();
	}

	public static MasterData_Quest FirstMultiQuest()
	{
		return WebModelData.GetInstance.MasterData.Quests.Quests.Find(q => q.MultiType != MasterData_Quest.MultiTypes.SoloOnly);
	}

	// The battle scene of the start, with the network's parts: the fighters hear their owners' messages.
	public static void BuildScene()
	{
		BattleHost.BuildScene();
		PlayerManager.GetInstance.PlayerEntityContainerPrefab.Entity.gameObject.AddComponent<EntityNetworkReceiver>();
		new GameObject("BattleNetwork", typeof(BattleNetworkManager));
	}

	// A player's deck under view ids from the player's actor number: the deck's, then one per fighter. Another
	// player's deck moves only by its owner's messages.
	public static PlayerDeck SpawnDeck(List<BattleCharacterModel> characters, PhotonPlayer owner)
	{
		bool isMine = owner.ID == PhotonNetwork.player.ID;
		PlayerDeck deck = PlayerManager.GetInstance.SpawnDeck(characters, 0, isMine);
		int deckViewID = owner.ID * PhotonView.MaxViewIds + 1;
		deck.SetOwner(owner, deckViewID, Enumerable.Range(deckViewID + 1, deck.Players.Count).ToArray());
		if (!isMine) {
			deck.SetAsInputType(EntityContainer_Input.InputTypes.None);
		}
		return deck;
	}

	// The first two fighters of the deck that the player showed the room when connecting.
	static List<BattleCharacterModel> DeckOf(PhotonPlayer player)
	{
		PlayerInfoModel info = HTTP.JsonSerializer.Decode<PlayerInfoModel>((string)player.customProperties["KEY_PLAYERINFO"]);
		return info.characters.Take(2).Select(c => (BattleCharacterModel)new PlayerCharacterModel(c)).ToList();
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
		new GameObject("Tutorial").AddComponent<TutorialManager>();
		PhotonClient.Local.ViaRelay = true;
		NetworkManager manager = NewNetworkManager();
		List<NetworkManager.GenericActionIDs> heard = new List<NetworkManager.GenericActionIDs>();
		manager.OnErrorAction += error => Debug.LogError("Multi: " + error);
		manager.OnPhotonPlayerConnectedAction += player => Debug.Log("Multi: " + player + " joins");
		manager.OnPhotonPlayerDisconnectedAction += player => Debug.Log("Multi: " + player + " leaves");
		manager.OnMasterClientSwitchedAction += player => Debug.Log("Multi: " + player + " is the master client now");
		manager.OnReceiveRPCAction += (player, action) => {
			heard.Add(action);
			Debug.Log("Multi: " + player + " says " + action);
		};
		NetworkManager.Connect();
		if (!Paced(() => NetworkManager.IsConnectedToMasterServer, 10f)) {
			Debug.LogError("Multi: no Photon server at " + GameConfig.PhotonURL);
			return;
		}
		Debug.Log("Multi: connected to " + GameConfig.PhotonURL + (PhotonRelay.IsRunning ? ", hosting the relay on port " + PhotonRelay.Port : " through another copy's relay"));
		PhotonNetwork.logLevel = PhotonLogLevel.Full;

		// Two copies that matchmake at once may each make a room: the one that is not the relay's host tries again.
		MasterData_Quest quest = FirstMultiQuest();
		DateTime giveUp = DateTime.UtcNow.AddSeconds(WaitForPlayerSeconds);
		do {
			NetworkManager.LeaveRoom();
			Paced(() => !PhotonNetwork.inRoom, 5f);
			NetworkManager.JoinOrCreateRandomRoomForQuest(quest);
			Paced(() => PhotonNetwork.inRoom, 10f);
			Debug.Log("Multi: in room " + PhotonNetwork.room.name + " of quest " + quest.quest_id + " as " + PhotonNetwork.player + (NetworkManager.IsMasterClient ? ", master client" : ""));
		} while (!Paced(() => PhotonNetwork.room.playerCount > 1, PhotonRelay.IsRunning ? WaitForPlayerSeconds : 3f) && !PhotonRelay.IsRunning && DateTime.UtcNow < giveUp);
		if (NetworkManager.IsMasterClient) {
			NetworkManager.CloseRoom();
		}

		int enemyModelId = WebModelData.GetInstance.MasterData.Enemies.Enemies[0].model_id;
		EngineLoop.RegisterScene(BattleQuestStarter.BattleSceneName, BuildScene);
		WorldManager.LoadLevel(BattleQuestStarter.BattleSceneName);
		Paced(() => PlayerManager.HasInstance() && WorldManager.GetInstance.IsReady, 10f);
		foreach (PhotonPlayer player in PhotonNetwork.playerList.OrderBy(p => p.ID)) {
			SpawnDeck(DeckOf(player), player).Players.ForEach(BattleHost.LogFighter);
		}
		PlayerDeck myDeck = PlayerManager.GetInstance.MyDeck;
		AIHost.BuildScene(enemyModelId);
		UnityEngine.Object.Instantiate(AIHost.NewLevelMap("Arena", enemyModelId));
		BattleGameManager.GetInstance.CurrentInputType = BattleGameManager.PlayerInputTypes.Auto;

		// The master starts once every other player has built the battle.
		if (NetworkManager.IsMasterClient) {
			Paced(() => heard.Count(a => a == NetworkManager.GenericActionIDs.BattleMapReady) >= PhotonNetwork.room.playerCount - 1, 20f);
			manager.SendRPCAction(NetworkManager.GenericActionIDs.BattleMapStart, PhotonTargets.Others);
		}
		else {
			manager.SendRPCAction(NetworkManager.GenericActionIDs.BattleMapReady, PhotonTargets.MasterClient);
			Paced(() => heard.Contains(NetworkManager.GenericActionIDs.BattleMapStart), 20f);
		}
		BattlePhaseManager.GetInstance.ChangePhase(BattlePhaseManager.States.Battle);

		List<AEntityContainer> enemies = EnemyManager.GetInstance.ActiveEnemies;
		HashSet<AEntityContainer> logged = new HashSet<AEntityContainer>();
		Func<bool> enemiesDown = () => enemies.Count > 0 && enemies.TrueForAll(e => e.Entity.DeathController.IsDead);
		Paced(() => {
			foreach (AEntityContainer enemy in enemies.Where(logged.Add).ToList()) {
				BattleHost.LogFighter(enemy);
			}
			return myDeck.IsDead || enemiesDown() || heard.Contains(NetworkManager.GenericActionIDs.EndQuest_Win);
		}, BattleSeconds);
		bool won = enemiesDown() || heard.Contains(NetworkManager.GenericActionIDs.EndQuest_Win);
		if (NetworkManager.IsMasterClient) {
			manager.SendRPCAction(won ? NetworkManager.GenericActionIDs.EndQuest_Win : NetworkManager.GenericActionIDs.EndQuest_Lose, PhotonTargets.Others);
		}
		Debug.Log("Multi: the battle ends " + (won ? "won" : "not won") + " at " + Time.time.ToString("0.0") + " s; the master client changed during it: "
			+ BattleNetworkManager.GetInstance.ChangedMasterClient + "; messages out/in " + PhotonNetwork.networkingPeer.TrafficStatsGameLevel.TotalOutgoingMessageCount
			+ "/" + PhotonNetwork.networkingPeer.TrafficStatsGameLevel.TotalIncomingMessageCount);

		NetworkManager.LeaveRoom();
		Paced(() => !PhotonNetwork.inRoom, 5f);
		if (PhotonRelay.IsRunning && !Paced(() => PhotonRelay.LinkCount == 0, 60f)) {
			Debug.Log("Multi: the other copies are still linked; the relay stops");
		}
		NetworkManager.Disconnect();
	}
}
