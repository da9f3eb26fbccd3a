using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

[Collection("World")]
public class MultiplayerTests : WorldTest
{
	readonly GameServer server = new GameServer();
	readonly List<string> errors = new List<string>();

	public MultiplayerTests()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Start());
	}

	public override void Dispose()
	{
		server.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		base.Dispose();
	}

	// Logged in, with the network manager connected to the in-process server.
	NetworkManager Connected()
	{
		GameHost.Boot();
		DataHost.Boot();
		new GameObject("Tutorial").AddComponent<TutorialManager>();
		NetworkManager manager = MultiHost.NewNetworkManager();
		manager.OnErrorAction += errors.Add;
		NetworkManager.Connect();
		Run(() => NetworkManager.IsConnectedToMasterServer);
		return manager;
	}

	// Another player's client on the in-process server; its callbacks and RPCs land in its Heard list.
	static PhotonClient Other()
	{
		PhotonClient other = new PhotonClient(false);
		other.Connect(GameConfig.PhotonURL, 5055);
		other.Dispatch();
		return other;
	}

	// Steps frames, the other clients taking what reached them, until the condition holds.
	static void Until(Func<bool> condition, params PhotonClient[] others)
	{
		Run(() => {
			Thread.Sleep(1);
			foreach (PhotonClient other in others) {
				other.Dispatch();
			}
			return condition();
		});
	}

	static TypedLobby LobbyOf(Models.MasterData_Quest quest)
	{
		return new TypedLobby(quest.Area.NetworkAreaType.ToString(), LobbyType.SqlLobby);
	}

	[Fact]
	public void TheNetworkManagerMatchesOpensClosesAndLeavesRooms()
	{
		NetworkManager manager = Connected();
		Models.MasterData_Quest quest = MultiHost.FirstMultiQuest();
		NetworkManager.JoinOrCreateRandomRoomForQuest(quest);
		Run(() => PhotonNetwork.inRoom);
		Assert.True(NetworkManager.IsMasterClient);
		Assert.Equal(quest.quest_id, PhotonNetwork.room.customProperties["C0"]);

		// Another copy of the program comes through the relay and finds the room in the quest's lobby.
		Assert.True(PhotonRelay.Start(GameConfig.PhotonURL, 0));
		PhotonClient other = new PhotonClient(false) { ViaRelay = true };
		other.Connect(GameConfig.PhotonURL, PhotonRelay.Port);
		PhotonPlayer joined = null;
		manager.OnPhotonPlayerConnectedAction += p => joined = p;
		Until(() => other.connected, other);
		other.JoinRandomRoom(null, LobbyOf(quest), "C0 = " + quest.quest_id);
		Until(() => joined != null && other.room != null, other);
		Assert.Equal(2, other.room.playerCount);
		Assert.Equal(1, PhotonRelay.LinkCount);

		PhotonPlayer from = null;
		NetworkManager.GenericActionIDs heard = 0;
		manager.OnReceiveRPCAction += (player, action) => { from = player; heard = action; };
		manager.SendRPCAction(NetworkManager.GenericActionIDs.BattleMapReady, PhotonTargets.Others);
		other.SendRpc(MultiHost.NetworkManagerViewID, "RPC_ReceiveAction", PhotonTargets.Others, new object[] { other.player.ID, (int)NetworkManager.GenericActionIDs.BattleMapStart });
		Until(() => other.Heard.Contains("RPC_ReceiveAction") && from != null, other);
		Assert.Equal(NetworkManager.GenericActionIDs.BattleMapStart, heard);
		Assert.Equal(joined.ID, from.ID);

		// Closed, the room takes nobody; opened to matchmaking, it is found again.
		other.LeaveRoom();
		NetworkManager.CloseRoom();
		other.JoinRoom(PhotonNetwork.room.name);
		Until(() => other.Heard.Contains("OnPhotonJoinRoomFailed"), other);
		Assert.Equal(false, PhotonNetwork.room.customProperties[RoomExtension.IsMatchingKey]);
		NetworkManager.OpenRoomToMatchmaking();
		other.JoinRandomRoom(null, LobbyOf(quest), "C0 = " + quest.quest_id);
		Until(() => other.room != null, other);

		bool left = false;
		manager.OnLeftRoomAction += () => left = true;
		NetworkManager.LeaveRoom();
		Until(() => left && other.Heard.Contains("OnMasterClientSwitched"), other);
		Assert.Empty(errors);
		NetworkManager.JoinRoom("00000");
		Run(() => errors.Count > 0);
		Assert.Equal(new[] { Localization.Get("ERROR_PHOTON_FAILED_JOIN_ROOM") }, errors);
	}

	[Fact]
	public void ARandomJoinWithNoFittingRoomCreatesOne()
	{
		Connected();
		Models.MasterData_Quest quest = MultiHost.FirstMultiQuest();
		RoomOptions otherQuest = new RoomOptions { CustomRoomProperties = new Hashtable { { "C0", quest.quest_id + 1 } }, CustomRoomPropertiesForLobby = new[] { "C0" } };
		Other().CreateRoom("other quest", otherQuest, LobbyOf(quest));
		NetworkManager.JoinOrCreateRandomRoomForQuest(quest);
		Run(() => PhotonNetwork.inRoom);
		Assert.NotEqual("other quest", PhotonNetwork.room.name);
		Assert.Equal(1, PhotonNetwork.room.playerCount);
	}

	[Fact]
	public void ATakenRoomNameIsRetriedUpToTheLimitThenReported()
	{
		Connected();
		UnityEngine.Random.InitState(7);
		for (int i = 0; i < 6; i++) {
			Other().CreateRoom(UnityEngine.Random.Range(10000, 100000).ToString(), null, null);
		}
		UnityEngine.Random.InitState(7);
		NetworkManager.CreateRoomForQuest(MultiHost.FirstMultiQuest());
		Run(() => errors.Count > 0);
		Assert.Equal(new[] { Localization.Get("ERROR_PHOTON_FAILED_CREATE_ROOM") }, errors);
		Assert.Equal(6, Debug.Logs.Count(line => line.Contains("NETWORK : OnPhotonCreateRoomFailed")));
		Assert.False(PhotonNetwork.inRoom);
	}

	[Fact]
	public void TheBattleKnowsWhenTheMasterClientLeftDuringIt()
	{
		Connected();
		PhotonClient master = Other();
		master.CreateRoom("battle", null, null);
		NetworkManager.JoinRoom("battle");
		Run(() => PhotonNetwork.inRoom);
		BattleNetworkManager battle = new GameObject("Battle").AddComponent<BattleNetworkManager>();
		EngineLoop.Step(GameHost.FrameTime);
		Assert.False(battle.ChangedMasterClient);
		master.LeaveRoom();
		Run(() => battle.ChangedMasterClient);
		Assert.True(NetworkManager.IsMasterClient);
	}

	[Fact]
	public void TheNetworkPanelShowsTheConnectionAndItsTraffic()
	{
		PhotonNetwork.playerName = "me";
		PhotonNetwork.ConnectToMaster(GameConfig.PhotonURL, 5055, "0", "1.0");
		PhotonClient other = Other();
		Run(() => PhotonNetwork.connectedAndReady);
		PhotonNetwork.CreateRoom("panel", new RoomOptions(), null);
		other.JoinRoom("panel");
		PhotonView view = new GameObject("view").AddComponent<PhotonView>();
		view.RPC("Ping", PhotonTargets.Others);
		view.RPC("Ping", PhotonTargets.Others);
		other.SendRpc(view.viewID, "Ping", PhotonTargets.Others, new object[0]);
		Until(() => PhotonNetwork.networkingPeer.TrafficStatsGameLevel.TotalIncomingMessageCount == 1, other);

		new GameObject("DebugMenu", typeof(DebugMenu), typeof(NetworkDebugWatcher));
		GUILayout.SetToggle("DEBUG", true);
		GUILayout.SetButton("NETWORK", true);
		GUILayout.SetToggle("traffic", true);
		EngineLoop.Step(GameHost.FrameTime);
		Assert.Contains("Details : Joined", GUILayout.Labels);
		Assert.Contains("Client name : me", GUILayout.Labels);
		Assert.Contains("Player count : 2", GUILayout.Labels);
		Assert.Contains("Out|In|Sum:\t   2 |    1 |    3", GUILayout.Labels);
		Assert.Contains(GUILayout.Labels, line => line.StartsWith("Outgoing: TotalPacketBytes"));
	}
}
