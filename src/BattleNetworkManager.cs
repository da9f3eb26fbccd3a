using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Models;
using UnityEngine;

/// <summary>
/// The battle's side of the network: each room player's deck, the map start once every player is
/// ready, the map switch and the continue told to everyone, the master's win or loss ending the
/// quest for all, and whether the master client changed during the battle, in which case the new
/// master does not decide the end of the game.
/// </summary>
public class BattleNetworkManager : SimpleSingleton<BattleNetworkManager>
{
	public bool ChangedMasterClient { get; set; }

	// The players who said their map is ready, by actor number, and whether the master started it.
	private readonly HashSet<int> readyPlayers = new HashSet<int>();
	private bool isMapStarted;

	public static bool IsInRoom
	{
		get { return NetworkManager.IsConnected && PhotonNetwork.inRoom; }
	}

	protected override void Awake()
	{
		base.Awake();
		// The scene is up: the messages held while it loaded come in.
		PhotonNetwork.isMessageQueueRunning = true;
	}

	private void OnEnable()
	{
		if (MonoSingleton<NetworkManager>.HasInstance())
		{
			MonoSingleton<NetworkManager>.GetInstance.OnMasterClientSwitchedAction += OnMasterClientSwitched;
			MonoSingleton<NetworkManager>.GetInstance.OnReceiveRPCAction += OnReceiveAction;
		}
	}

	private void Start()
	{
		if (SimpleSingleton<BattlePhaseManager>.HasInstance())
		{
			SimpleSingleton<BattlePhaseManager>.GetInstance.OnChangePhase += OnChangePhase;
		}
	}

	private void OnDisable()
	{
		if (MonoSingleton<NetworkManager>.HasInstance())
		{
			MonoSingleton<NetworkManager>.GetInstance.OnMasterClientSwitchedAction -= OnMasterClientSwitched;
			MonoSingleton<NetworkManager>.GetInstance.OnReceiveRPCAction -= OnReceiveAction;
		}
	}

	// Leaving the battle is leaving its room and the connection, so that the next battle is offline
	// until the player chooses to play with others again.
	private void OnDestroy()
	{
		NetworkManager.LeaveRoomAndDisconnect();
	}

	private void OnMasterClientSwitched(PhotonPlayer newMasterClient)
	{
		ChangedMasterClient = true;
	}

	private static void Send(NetworkManager.GenericActionIDs action, PhotonTargets target)
	{
		if (IsInRoom)
		{
			MonoSingleton<NetworkManager>.GetInstance.SendRPCAction(action, target);
		}
	}

	/// <summary>
	/// The deck of each player of the room, from the player info that the player showed the room.
	/// </summary>
	public void SpawnRoomDecks()
	{
		foreach (PhotonPlayer player in PhotonNetwork.playerList.OrderBy(x => x.ID))
		{
			PlayerInfoModel info = HTTP.JsonSerializer.Decode<PlayerInfoModel>((string)player.customProperties["KEY_PLAYERINFO"]);
			SpawnDeck(BattleSceneController.Fighters(info), player).SetOwnerModel(info);
		}
	}

	/// <summary>
	/// A player's deck under view ids from the player's actor number: the deck's, then one per
	/// fighter. Another player's deck moves only by its owner's messages; this player's continue is
	/// told to the others.
	/// </summary>
	public static PlayerDeck SpawnDeck(List<BattleCharacterModel> characters, PhotonPlayer owner)
	{
		PlayerManager players = SimpleSingleton<PlayerManager>.GetInstance;
		bool isMine = owner.ID == PhotonNetwork.player.ID;
		PlayerDeck deck = players.SpawnDeck(characters, players.PlayerDecks.Count, isMine);
		int deckViewID = owner.ID * PhotonView.MaxViewIds + 1;
		deck.SetOwner(owner, deckViewID, Enumerable.Range(deckViewID + 1, deck.Players.Count).ToArray());
		if (isMine)
		{
			deck.OnDeckRespawn += x => Send(NetworkManager.GenericActionIDs.Continue, PhotonTargets.Others);
		}
		else
		{
			deck.SetAsInputType(EntityContainer_Input.InputTypes.None);
		}
		return deck;
	}

	/// <summary>
	/// Tells the other players that the master switches to the next map.
	/// </summary>
	public void SendMapSwitchStart()
	{
		if (NetworkManager.IsMasterClient)
		{
			Send(NetworkManager.GenericActionIDs.BattleMapSwitchStart, PhotonTargets.Others);
		}
	}

	/// <summary>
	/// Waits until the map may start: each player tells the master that its map is ready, and the
	/// master starts it once every player of the room has. Alone, at once.
	/// </summary>
	public IEnumerator WaitForMapStart_IE()
	{
		if (!IsInRoom)
		{
			yield break;
		}
		if (NetworkManager.IsMasterClient)
		{
			while (IsInRoom && !PhotonNetwork.playerList.All(x => x.ID == PhotonNetwork.player.ID || readyPlayers.Contains(x.ID)))
			{
				yield return null;
			}
			readyPlayers.Clear();
			Send(NetworkManager.GenericActionIDs.BattleMapStart, PhotonTargets.Others);
			yield break;
		}
		isMapStarted = false;
		Send(NetworkManager.GenericActionIDs.BattleMapReady, PhotonTargets.MasterClient);
		while (IsInRoom && !isMapStarted && !NetworkManager.IsMasterClient)
		{
			yield return null;
		}
	}

	// The master's end of the battle is everyone's.
	private void OnChangePhase(BattlePhaseManager.States phase)
	{
		if (NetworkManager.IsMasterClient && (phase == BattlePhaseManager.States.Win || phase == BattlePhaseManager.States.Lose))
		{
			Send(phase == BattlePhaseManager.States.Win ? NetworkManager.GenericActionIDs.EndQuest_Win : NetworkManager.GenericActionIDs.EndQuest_Lose, PhotonTargets.Others);
		}
	}

	private void OnReceiveAction(PhotonPlayer from, NetworkManager.GenericActionIDs action)
	{
		switch (action)
		{
		case NetworkManager.GenericActionIDs.BattleMapReady:
			readyPlayers.Add(from.ID);
			break;
		case NetworkManager.GenericActionIDs.BattleMapStart:
			isMapStarted = true;
			break;
		case NetworkManager.GenericActionIDs.BattleMapSwitchStart:
			SimpleSingleton<BattleMapLoader>.GetInstance.SwitchToNextMap();
			break;
		case NetworkManager.GenericActionIDs.Continue:
			SimpleSingleton<BattleStatisticsManager>.GetInstance.Statistics.ContinueCount++;
			break;
		case NetworkManager.GenericActionIDs.EndQuest_Win:
			SimpleSingleton<BattlePhaseManager>.GetInstance.SetWin();
			break;
		case NetworkManager.GenericActionIDs.EndQuest_Lose:
			SimpleSingleton<BattlePhaseManager>.GetInstance.SetLose();
			break;
		}
	}
}
