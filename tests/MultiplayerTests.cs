/*
 * Tests the multiplayer layer against an in-process Photon server. PhotonNetwork is this client;
 * each PhotonClient is another player, which handles incoming traffic only on Dispatch, and Until
 * calls that every frame. Tests reach rooms three ways: through the menus with
 * ConfirmFirstMultiQuest and a tap, through NetworkManager calls after Connected, or through a
 * hand-built two-player battle from NetworkedBattle, which fills the shared fields mine, theirs,
 * enemy and other. Other players' messages are sent as RPCs by view id, and what they received is
 * read from their Heard lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Models;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

[Collection("World")]
public class MultiplayerTests : ServerTest
{
	/// <summary>
	/// Filled by NetworkManager's OnErrorAction once Connected subscribes; tests assert its exact
	/// contents, so an unexpected error message fails them.
	/// </summary>
	readonly List<string> errors = new List<string>();

	public override void Dispose()
	{
		// The relay is stopped and PHOTON_SERVER_URL is cleared before the base teardown, so
		// neither carries over into later tests of the collection.
		PhotonRelay.Stop();
		Environment.SetEnvironmentVariable("PHOTON_SERVER_URL", null);
		base.Dispose();
	}

	// Logged in, with the network manager connected to the in-process server.
	NetworkManager Connected()
	{
		GameHost.Boot();
		DataHost.Boot();
		new GameObject("Tutorial").AddComponent<TutorialManager>();
		NetworkManager manager = NetworkManager.GetInstance;
		manager.OnErrorAction += errors.Add;
		NetworkManager.Connect();
		// Connect only starts the connection; the frames run until the master server is reached.
		Run(() => NetworkManager.IsConnectedToMasterServer);
		return manager;
	}

	// Another player's client on the in-process server; its callbacks and RPCs land in its Heard list.
	static PhotonClient Other()
	{
		PhotonClient other = new PhotonClient(false);
		other.Connect(GameConfig.PhotonURL, 5055);
		// One Dispatch right after connecting; later traffic is taken by Until's loop.
		other.Dispatch();
		return other;
	}

	// Steps frames, the other clients taking what reached them, until the condition holds.
	static void Until(Func<bool> condition, params PhotonClient[] others)
	{
		Run(() => {
			// Each frame waits at least a millisecond, so the loop does not spin while replies are
			// on their way.
			Thread.Sleep(1);
			foreach (PhotonClient other in others) {
				other.Dispatch();
			}
			return condition();
		});
	}

	static TypedLobby LobbyOf(MasterData_Quest quest)
	{
		// The lobby is named after the quest area's network type; as an SQL lobby it lets joins
		// filter rooms with expressions such as "C0 = " plus the quest id.
		return new TypedLobby(quest.Area.NetworkAreaType.ToString(), LobbyType.SqlLobby);
	}

	// The battle scene's fighters and its network part, without a quest.
	static void BuildScene()
	{
		BattleHost.BuildScene();
		new GameObject("BattleNetwork", typeof(BattleNetworkManager));
	}

	PlayerDeck mine, theirs;
	EntityContainer enemy;
	PhotonClient other;

	static List<BattleCharacterModel> Fighters()
	{
		// Each minimum stat equals its maximum, so level 1 gives fixed values: 500 HP for every
		// fighter, which the damage test relies on.
		MasterData_Card card = new MasterData_Card { card_id = 1, character_id = 1, model_id = 1, max_level = 1, min_hp = 500, max_hp = 500, min_atk = 100, max_atk = 100, min_def = 10, max_def = 10, min_sp = 100, max_sp = 100, element_id = 1, poise = 100 };
		return new List<BattleCharacterModel> { new PlayerCharacterModel(card, 1, 1), new PlayerCharacterModel(card, 1, 1) };
	}

	// A room of this player (the master client) and another, and the battle of a deck of each and an enemy.
	void NetworkedBattle()
	{
		PhotonNetwork.ConnectToMaster(GameConfig.PhotonURL, 5055, "0", "1.0");
		other = Other();
		Run(() => PhotonNetwork.connectedAndReady);
		// This client creates the room before the other joins, which makes it the master client.
		PhotonNetwork.CreateRoom("battle", null, null);
		other.JoinRoom("battle");
		BuildScene();
		mine = BattleNetworkManager.SpawnDeck(Fighters(), PhotonNetwork.player);
		// The second deck belongs to the other client's player, so only that client owns it.
		theirs = BattleNetworkManager.SpawnDeck(Fighters(), other.player);
		// The enemy has a fixed 1000 HP; the damage test reads 990 and then 970 from it.
		MasterData_Enemy row = new MasterData_Enemy { enemy_id = 9, model_id = 9, max_level = 1, min_hp = 1000, max_hp = 1000, min_atk = 50, max_atk = 50, min_def = 10, max_def = 10, element_id = 1, poise = 1 };
		enemy = BattleHost.SpawnEnemy(new EnemyCharacterModel(row, 1), PlayerManager.GetInstance.GetSpawnPoint(1));
		// The enemy gets the first enemy view id with no player as owner.
		enemy.SetOwner(null, NetworkEnemyLoader.FirstEnemyViewID);
		Until(() => other.Heard.Contains("OnJoinedRoom"), other);
	}

	static int HP(AEntityContainer fighter) { return fighter.Entity.CharacteristicsController.CurrHP; }

	void Send(AEntityContainer fighter, string method, params object[] parameters)
	{
		// The RPC goes to Others, which here is this client alone; one frame is then stepped so it
		// takes effect before the caller asserts.
		other.SendRpc(fighter.Entity.NetworkController.PhotonView.viewID, method, PhotonTargets.Others, parameters);
		EngineLoop.Step(GameHost.FrameTime);
	}

	// Past the quest before the first multiplayer one, the player opens its confirmation in the main scene's menus.
	MasterData_Quest ConfirmFirstMultiQuest()
	{
		MasterData_Quest quest = null;
		BootAndRestart(user => {
			user["tutorial"] = ApiConstants.TUTORIAL_END_STEP;
			quest = MultiHost.FirstMultiQuest();
			// The server's quest record shows the unlock quest played and won once, which puts the
			// first multiplayer quest within reach.
			user["quest"] = new JArray(new JObject { ["quest_id"] = quest.unlock_quest_id, ["total_cnt"] = 1, ["win_cnt"] = 1 });
		});
		BattleFlowHost.OpenMainScene(false);
		BattleFlowHost.Tap("the quest menu", () => BattleFlowHost.Shown<MainUI_PortalController>(x => x.QuestButton));
		BattleFlowHost.Tap("the main quests", () => BattleFlowHost.Shown<MainUI_QuestCategoryController>(x => x.MainQuestButton));
		// The quest's entry is found by name and the lookup yields null while it is not listed.
		BattleFlowHost.Tap(quest.name, () => BattleFlowHost.Shown<MainUI_QuestSelectionController>(x => x.CurrentQuests.Find(y => y.name == quest.name) == null ? null : x.CurrentQuests.Find(y => y.name == quest.name).transform));
		return quest;
	}

	// Another player's client that showed the room its deck.
	static PhotonClient OtherWithDeck()
	{
		PhotonClient other = new PhotonClient(false);
		// The player info property is set before connecting, so it is already on the player when
		// the room sees it; it carries this program's own generated player model.
		other.SetPlayerProperties(new Hashtable { { "KEY_PLAYERINFO", HTTP.JsonSerializer.Encode(PlayerInfoModel.GenerateMyModel()) } });
		other.Connect(GameConfig.PhotonURL, 5055);
		other.Dispatch();
		return other;
	}

	static void Says(PhotonClient other, NetworkManager.GenericActionIDs action)
	{
		// The RPC goes to the NetworkManager's view and carries the sender's player ID and the
		// action as an int.
		other.SendRpc(GameHost.NetworkManagerViewID, "RPC_ReceiveAction", PhotonTargets.Others, new object[] { other.player.ID, (int)action });
	}

	// The player matches a room of the quest's area; another player's client is its master and sends the room's messages.
	[Fact]
	public void AMultiplayerQuestRunsOnTheRoomsMessagesAndEndsOnTheMastersVerdict()
	{
		MasterData_Quest quest = ConfirmFirstMultiQuest();
		PhotonClient master = OtherWithDeck();
		// C0 holds the quest id and C1 the minimum rank; only these two are exposed to the lobby,
		// where matchmaking filters read them.
		Hashtable properties = new Hashtable { { "C0", quest.quest_id }, { "C1", quest.multi_min_rank }, { "quest_id", quest.quest_id } };
		master.CreateRoom("room", new RoomOptions { MaxPlayers = 3, CustomRoomProperties = properties, CustomRoomPropertiesForLobby = new[] { "C0", "C1" } }, LobbyOf(quest));
		BattleFlowHost.Tap("playing with others in the area", () => BattleFlowHost.Shown<MainUI_QuestConfirmationController>(x => x.MultiAreaButton.transform));

		Action<NetworkManager.GenericActionIDs> masterSays = action => Says(master, action);
		// Counts the replies the master received; each answer from this client raises the count by
		// one.
		Func<int, bool> answered = count => master.Heard.Count(x => x == "RPC_ReceiveAction") == count;
		Until(() => PhotonNetwork.inRoom, master);
		masterSays(NetworkManager.GenericActionIDs.FROMMASTER_QuestDataReady);
		Until(() => answered(1), master);
		masterSays(NetworkManager.GenericActionIDs.FROMMASTER_StartQuest);
		Until(() => answered(2) && BattlePhaseManager.HasInstance() && BattlePhaseManager.GetInstance.CurrentState == BattlePhaseManager.States.Start, master);
		// Each deck's view id is its player ID times MaxViewIds plus 1, the first view of that
		// player; with Photon's usual 1000 per player, players 2 and 1 give 2001 and 1001, the
		// master's deck first.
		Assert.Equal(new[] { master.player.ID * PhotonView.MaxViewIds + 1, PhotonNetwork.player.ID * PhotonView.MaxViewIds + 1 }, PlayerManager.GetInstance.PlayerDecks.ConvertAll(x => x.PhotonView.viewID));
		// The master's deck, first in the list, takes no input on this client.
		Assert.Equal(EntityContainer_Input.InputTypes.None, PlayerManager.GetInstance.PlayerDecks[0].InputType);

		masterSays(NetworkManager.GenericActionIDs.BattleMapStart);
		Until(() => BattlePhaseManager.GetInstance.IsInBattle, master);
		masterSays(NetworkManager.GenericActionIDs.BattleMapSwitchStart);
		// A map switch draws a third reply, moves to map index 1 and leaves the battle until the
		// next start.
		Until(() => answered(3) && BattleMapLoader.GetInstance.CurrentMapIndex == 1, master);
		Assert.False(BattlePhaseManager.GetInstance.IsInBattle);
		masterSays(NetworkManager.GenericActionIDs.BattleMapStart);
		Until(() => BattlePhaseManager.GetInstance.IsInBattle, master);
		masterSays(NetworkManager.GenericActionIDs.EndQuest_Win);
		Until(() => SceneHelper.IsCurrentSceneName(MenuTutorialHost.MainSceneName) && WorldManager.GetInstance.IsReady, master);
		// The master's win is saved as exactly one win for the quest on the server.
		Assert.Equal(1, (int)ServerUser["quest"].First(x => (int)x["quest_id"] == quest.quest_id)["win_cnt"]);
		// Returning to the main scene leaves the client disconnected.
		Assert.False(NetworkManager.IsConnected);
	}

	// The player's own room for the quest: after the matchmaking's time the player, its master, sends the quest's data
	// and start to the one who joined, starts each map once it is ready there too, and tells it the verdict.
	[Fact]
	public void TheMasterRunsTheRoomsQuestAndTellsItsVerdict()
	{
		MasterData_Quest quest = ConfirmFirstMultiQuest();
		BattleFlowHost.Tap("playing with others", () => BattleFlowHost.Shown<MainUI_QuestConfirmationController>(x => x.MultiButton.transform));
		Run(() => PhotonNetwork.inRoom);
		PhotonClient guest = OtherWithDeck();
		guest.JoinRandomRoom(null, LobbyOf(quest), "C0 = " + quest.quest_id);
		// The guest answers the quest's data, then says its map is ready after the start and after the switch.
		int heard = 0;
		Until(() => {
			// heard advances by one for each new RPC the guest receives. The guest replies only
			// when the new value is not 3 and is below 5: at 1 it sends QuestDataReady, at 2 and 4
			// BattleMapReady, and at 3 and from 5 on it stays silent. The wait ends at 6 in the
			// main scene.
			if (guest.Heard.Count(x => x == "RPC_ReceiveAction") > heard && ++heard != 3 && heard < 5) {
				Says(guest, heard == 1 ? NetworkManager.GenericActionIDs.FROMCLIENT_QuestDataReady : NetworkManager.GenericActionIDs.BattleMapReady);
			}
			if (BattleGameManager.HasInstance()) {
				// Automatic input lets the battle go on without taps whenever a battle manager
				// exists.
				BattleGameManager.GetInstance.CurrentInputType = BattleGameManager.PlayerInputTypes.Auto;
			}
			return heard == 6 && SceneHelper.IsCurrentSceneName(MenuTutorialHost.MainSceneName);
		}, guest);
		Assert.Equal(1, (int)ServerUser["quest"].First(x => (int)x["quest_id"] == quest.quest_id)["win_cnt"]);
	}

	// With no Photon server where the setting points, the choice tells the player and stays in the main scene.
	[Fact]
	public void TheMultiplayerChoiceShowsAFailedConnection()
	{
		ConfirmFirstMultiQuest();
		// Port 0 takes a free loopback port; stopping the listener right after leaves that port
		// with nothing listening, so the connection cannot succeed.
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		Environment.SetEnvironmentVariable("PHOTON_SERVER_URL", "localhost:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port);
		probe.Stop();
		PhotonClient.Local.ViaRelay = true;
		BattleFlowHost.Tap("playing with others", () => BattleFlowHost.Shown<MainUI_QuestConfirmationController>(x => x.MultiButton.transform));
		Run(() => DialogManager.GetInstance.OKController.IsOpen);
		Assert.Equal(Localization.Get("ERROR_PHOTON_DEFAULT"), DialogManager.GetInstance.OKController.ContentText.text);
		// The loading icon has to close before the scene is checked.
		Run(() => !DialogManager.GetInstance.LoadingIconController.IsOpen);
		Assert.True(SceneHelper.IsCurrentSceneName(MenuTutorialHost.MainSceneName));
	}

	[Fact]
	public void TheNetworkManagerMatchesOpensClosesAndLeavesRooms()
	{
		NetworkManager manager = Connected();
		MasterData_Quest quest = MultiHost.FirstMultiQuest();
		NetworkManager.JoinOrCreateRandomRoomForQuest(quest);
		Run(() => PhotonNetwork.inRoom);
		Assert.True(NetworkManager.IsMasterClient);
		// The created room carries the quest id under C0, which random joins filter on.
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
		// The relay holds one link, the other client's.
		Assert.Equal(1, PhotonRelay.LinkCount);

		PhotonPlayer from = null;
		NetworkManager.GenericActionIDs heard = 0;
		manager.OnReceiveRPCAction += (player, action) => { from = player; heard = action; };
		// Messages go both ways: this client's action must reach the other, and the other's reply
		// must fire OnReceiveRPCAction with its player.
		manager.SendRPCAction(NetworkManager.GenericActionIDs.BattleMapReady, PhotonTargets.Others);
		other.SendRpc(GameHost.NetworkManagerViewID, "RPC_ReceiveAction", PhotonTargets.Others, new object[] { other.player.ID, (int)NetworkManager.GenericActionIDs.BattleMapStart });
		Until(() => other.Heard.Contains("RPC_ReceiveAction") && from != null, other);
		Assert.Equal(NetworkManager.GenericActionIDs.BattleMapStart, heard);
		Assert.Equal(joined.ID, from.ID);

		// Closed, the room takes nobody; opened to matchmaking, it is found again.
		other.LeaveRoom();
		// A closed room turns away even a join by name, and its matching flag reads false.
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
		// Once this client leaves, the other takes over as master client.
		Until(() => left && other.Heard.Contains("OnMasterClientSwitched"), other);
		Assert.Empty(errors);
		// No error has been reported up to here, so the one message after joining an unknown room
		// belongs to that join alone.
		NetworkManager.JoinRoom("00000");
		Run(() => errors.Count > 0);
		Assert.Equal(new[] { Localization.Get("ERROR_PHOTON_FAILED_JOIN_ROOM") }, errors);
	}

	[Fact]
	public void ARandomJoinWithNoFittingRoomCreatesOne()
	{
		Connected();
		MasterData_Quest quest = MultiHost.FirstMultiQuest();
		// The room's C0 is another quest id, so the filter skips it and the random join makes a
		// new room with this player alone.
		RoomOptions otherQuest = new RoomOptions { CustomRoomProperties = new Hashtable { { "C0", quest.quest_id + 1 } }, CustomRoomPropertiesForLobby = new[] { "C0" } };
		Other().CreateRoom("other quest", otherQuest, LobbyOf(quest));
		NetworkManager.JoinOrCreateRandomRoomForQuest(quest);
		Run(() => PhotonNetwork.inRoom);
		Assert.NotEqual("other quest", PhotonNetwork.room.name);
		Assert.Equal(1, PhotonNetwork.room.playerCount);
	}

	[Fact]
	public void AnAreaMatchmakingAfterAQuestsJoinedRoomLooksInTheArea()
	{
		Connected();
		MasterData_Quest quest = MultiHost.FirstMultiQuest();
		RoomOptions questRoom = new RoomOptions { CustomRoomProperties = new Hashtable { { "C0", quest.quest_id } }, CustomRoomPropertiesForLobby = new[] { "C0" } };
		Other().CreateRoom("quest", questRoom, LobbyOf(quest));
		NetworkManager.JoinOrCreateRandomRoomForQuest(quest);
		Run(() => PhotonNetwork.inRoom);
		NetworkManager.LeaveRoom();
		// After a quest room, an area match of the Event type finds nothing, reports that no
		// random quest is available and stays out of rooms.
		NetworkManager.JoinOrCreateRandomRoomForType(MasterData_Area.AreaTypes.Event);
		Run(() => errors.Count > 0);
		Assert.Equal(new[] { Localization.Get("ERROR_PHOTON_NO_RANDOM_QUEST_AVAILABLE") }, errors);
		Assert.False(PhotonNetwork.inRoom);
	}

	[Fact]
	public void ATakenRoomNameIsRetriedUpToTheLimitThenReported()
	{
		Connected();
		// Seeding 7 twice repeats the sequence: the six rooms take exactly the five-digit names
		// this client then tries, so each attempt fails; six logged failures come before the
		// reported error.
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
		// One frame lets the new component start before the first check.
		EngineLoop.Step(GameHost.FrameTime);
		Assert.False(battle.ChangedMasterClient);
		master.LeaveRoom();
		// The master's leaving is seen by the battle, and this client becomes master client.
		Run(() => battle.ChangedMasterClient);
		Assert.True(NetworkManager.IsMasterClient);
	}

	[Fact]
	public void FightersKeepInStepBetweenTwoPlayers()
	{
		NetworkedBattle();
		EntityController hero = mine.ActivePlayer.Entity;
		hero.WarpToPosition(new Vector3(1f, 0f, 1f), Vector3.forward);
		hero.AttackController.StartAction();
		hero.AttackController.ExecuteAction(null, 0);
		mine.SwitchToNextPlayer();
		Until(() => other.Heard.Contains("NET_ReceiveActivePlayerSwitch"), other);
		// Dropping the callbacks whose names start with "On" leaves only the RPCs, in the order
		// they were sent.
		Assert.Equal(new[] { "ReceiveAction_Warp", "ReceiveAction_Attack", "ReceiveAction_Warp", "NET_ReceiveActivePlayerSwitch" }, other.Heard.Where(x => !x.StartsWith("On")));

		AEntityContainer copy = theirs.ActivePlayer;
		Send(copy, "ReceiveAction_Warp", new Vector3(2f, 0f, 3f), Vector3.right);
		Assert.Equal(new Vector3(2f, 0f, 3f), copy.Entity.LocalTransform.position);
		// The owner's attack ends the copy's skill, locked as it may still be there.
		copy.Entity.SkillController.ActiveSkillList.Add(new EntitySkillController.ActiveSkill { SkillData = new EntitySkillController.SkillData { AnimationID = 1 }, Owner = copy.Entity });
		Send(copy, "ReceiveAction_Skill", new Vector3(2f, 0f, 3f), Vector3.right, 0, 1);
		Send(copy, "ReceiveAction_Attack", new Vector3(2f, 0f, 3f), Vector3.right, 1);
		Assert.Equal(2, copy.Entity.AttackController.ComboIndex);
		Send(copy, "ReceiveAction_Dodge", new Vector3(2f, 0f, 3f), new Vector3(2f, 0f, 6f));
		// Sixty frames let the dodge carry the copy from z 3 to z 6, checked to two decimals.
		EngineLoop.RunFrames(60, GameHost.FrameTime);
		Assert.Equal(6f, copy.Entity.LocalTransform.position.z, 2);
		Send(copy, "ReceiveAction_ReceiveStatusChange", (int)PassiveEffectData.PassiveEffects.Poison, 5f, 1f, 10f);
		Assert.True(copy.Entity.PassiveController.HasEffect(PassiveEffectData.PassiveEffects.Poison));
		Send(copy, "ReceiveAction_ReceiveStun", (int)EntityKnockbackController.KnockbackTypes.Knockback, -Vector3.forward, 2f);
		Assert.True(copy.Entity.KnockbackController.IsInKnockback);
		Send(copy, "ReceiveAction_Death", false, Vector3.zero);
		Assert.True(copy.Entity.DeathController.IsDead);
		other.SendRpc(theirs.PhotonView.viewID, "NET_ReceiveActivePlayerSwitch", PhotonTargets.Others, new object[] { 1 });
		// The copy's deck switches its active fighter to index 1 on the owner's RPC.
		Run(() => theirs.ActivePlayerIndex == 1, 3);
	}

	[Fact]
	public void OnlyTheOwnerSends()
	{
		NetworkedBattle();
		// The other player's deck and fighters are theirs; the scene's enemy is the master client's (this player's).
		theirs.ActivePlayer.Entity.WarpToPosition(Vector3.one, Vector3.forward);
		theirs.SwitchToNextPlayer();
		enemy.Entity.WarpToPosition(Vector3.one, Vector3.forward);
		mine.ActivePlayer.Entity.WarpToPosition(Vector3.one, Vector3.forward);
		Until(() => other.Heard.Count(x => x == "ReceiveAction_Warp") > 0, other);
		EngineLoop.Step(GameHost.FrameTime);
		other.Dispatch();
		// Of the four warps, only the enemy's and this player's are sent, two in all; the other
		// player's warp and switch stay local.
		Assert.Equal(2, other.Heard.Count(x => x == "ReceiveAction_Warp"));
		Assert.DoesNotContain("NET_ReceiveActivePlayerSwitch", other.Heard);
	}

	[Fact]
	public void DamageIsAppliedOnceByTheSideWithAuthority()
	{
		NetworkedBattle();
		DamageManager damage = DamageManager.GetInstance;
		damage.DoDamageAbsolute(mine.ActivePlayer.Entity, enemy.Entity, 10, false, false, false);
		damage.DoDamageAbsolute(theirs.ActivePlayer.Entity, enemy.Entity, 10, false, false, false);
		damage.DoDamageAbsolute(enemy.Entity, theirs.ActivePlayer.Entity, 10, false, false, false);
		// Only the hit from this player's fighter lands here: the enemy drops from 1000 to 990,
		// and the other player's fighter keeps 500.
		Assert.Equal(990, HP(enemy));
		Assert.Equal(500, HP(theirs.ActivePlayer));
		Until(() => other.Heard.Contains("ReceiveAction_DoDamage"), other);
		Assert.Single(other.Heard.Where(x => x.Contains("Damage")));

		Send(theirs.ActivePlayer, "ReceiveAction_DoDamage", 20, false, false, false, NetworkEnemyLoader.FirstEnemyViewID);
		Send(theirs.ActivePlayer, "ReceiveAction_ReceiveDamage", NetworkEnemyLoader.FirstEnemyViewID, 30, false, false, false);
		// Damage from the owner's RPCs: 20 more brings the enemy to 970, and 30 brings the other
		// player's fighter to 470.
		Assert.Equal(970, HP(enemy));
		Assert.Equal(470, HP(theirs.ActivePlayer));
	}

	[Fact]
	public void TheMastersEnemiesAppearAndWakeUnderTheirViewIds()
	{
		Connected();
		PhotonClient master = Other();
		master.CreateRoom("battle", null, null);
		NetworkManager.JoinRoom("battle");
		Run(() => PhotonNetwork.inRoom);
		int modelId = WebModelData.GetInstance.MasterData.Enemies.Enemies[0].model_id;
		BuildScene();
		AIHost.BuildScene(modelId);
		// Both RPCs are buffered; the entity one gives the view id, model id and level 3, which
		// the asserts read back.
		master.SendRpc(NetworkEnemyLoader.LoaderViewID, "NET_ReceiveEntityActivation", PhotonTargets.OthersBuffered, new object[] { NetworkEnemyLoader.FirstEnemyViewID });
		master.SendRpc(NetworkEnemyLoader.LoaderViewID, "NET_ReceiveEntity", PhotonTargets.OthersBuffered, new object[] { NetworkEnemyLoader.FirstEnemyViewID, modelId, 3, true, Vector3.forward });
		Run(() => EnemyManager.GetInstance.ActiveEnemies.Count == 1);
		EntityController enemy = EnemyManager.GetInstance.ActiveEnemies[0].Entity;
		Assert.Equal(NetworkEnemyLoader.FirstEnemyViewID, enemy.NetworkController.PhotonView.viewID);
		Assert.Equal(3, enemy.ModelCharacter.level);
		// The enemy came from the master, so this client does not own it.
		Assert.False(enemy.NetworkController.IsMine);
	}

	[Fact]
	public void TheDebugMenusNetworkPanelCountsEachRecipientUntilStatsAreOff()
	{
		PhotonNetwork.playerName = "me";
		PhotonNetwork.ConnectToMaster(GameConfig.PhotonURL, 5055, "0", "1.0");
		PhotonClient other = Other(), third = Other();
		Run(() => PhotonNetwork.connectedAndReady);
		PhotonNetwork.CreateRoom("panel", new RoomOptions(), null);
		other.JoinRoom("panel");
		third.JoinRoom("panel");
		PhotonView view = new GameObject("view").AddComponent<PhotonView>();
		Action pings = () => {
			view.RPC("Ping", PhotonTargets.Others);
			other.SendRpc(view.viewID, "Ping", PhotonTargets.Others, new object[0]);
		};
		// These pings come before the panel opens, so they are not in its counts.
		pings();
		DebugHost.NewDebugMenu();
		GUILayout.SetToggle("DEBUG", true);
		GUILayout.SetButton("NETWORK", true);
		GUILayout.SetToggle("traffic", true);
		EngineLoop.Step(GameHost.FrameTime);
		pings();
		EngineLoop.Step(GameHost.FrameTime);
		Assert.Contains("Details : Joined", GUILayout.Labels);
		Assert.Contains("Client name : me", GUILayout.Labels);
		Assert.Contains("Player count : 3", GUILayout.Labels);
		// One RPC to two players counts 2 out and the other's ping 1 in, summing to 3.
		Assert.Contains("Out|In|Sum:\t   2 |    1 |    3", GUILayout.Labels);
		Assert.Contains(GUILayout.Labels, line => line.StartsWith("Outgoing: TotalPacketBytes"));

		GUILayout.SetToggle("buttons", true);
		GUILayout.SetToggle("stats on", false);
		EngineLoop.RunFrames(2, GameHost.FrameTime);
		pings();
		EngineLoop.Step(GameHost.FrameTime);
		// With stats off, the later pings leave the counts as they were.
		Assert.Contains("Out|In|Sum:\t   2 |    1 |    3", GUILayout.Labels);
	}
}
