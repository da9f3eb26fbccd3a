// Stand-in for Photon PUN's client: PhotonNetwork (the local client), PhotonView, IPunCallbacks, the peer's counters.
// Each PhotonClient talks to the in-process PhotonServer; a test can make a second client to play the other side.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public interface IPunCallbacks
{
	void OnConnectedToPhoton();
	void OnLeftRoom();
	void OnMasterClientSwitched(PhotonPlayer newMasterClient);
	void OnPhotonCreateRoomFailed(object[] codeAndMsg);
	void OnPhotonJoinRoomFailed(object[] codeAndMsg);
	void OnCreatedRoom();
	void OnJoinedLobby();
	void OnLeftLobby();
	void OnFailedToConnectToPhoton(DisconnectCause cause);
	void OnConnectionFail(DisconnectCause cause);
	void OnDisconnectedFromPhoton();
	void OnPhotonInstantiate(PhotonMessageInfo info);
	void OnReceivedRoomListUpdate();
	void OnJoinedRoom();
	void OnPhotonPlayerConnected(PhotonPlayer newPlayer);
	void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer);
	void OnPhotonRandomJoinFailed(object[] codeAndMsg);
	void OnConnectedToMaster();
	void OnPhotonMaxCccuReached();
	void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged);
	void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps);
	void OnUpdatedFriendList();
	void OnCustomAuthenticationFailed(string debugMessage);
	void OnCustomAuthenticationResponse(Dictionary<string, object> data);
	void OnWebRpcResponse(OperationResponse response);
	void OnOwnershipRequest(object[] viewAndPlayer);
	void OnLobbyStatisticsUpdate();
}

public class NetworkingPeer
{
	public DebugLevel DebugOut = DebugLevel.ERROR;
	public readonly TrafficStatsGameLevel TrafficStatsGameLevel = new TrafficStatsGameLevel();
	public readonly TrafficStats TrafficStatsIncoming = new TrafficStats();
	public readonly TrafficStats TrafficStatsOutgoing = new TrafficStats();
	public bool TrafficStatsEnabled;
	public int RoundTripTime;
	public int RoundTripTimeVariance;
	public int ResentReliableCommands;
	private float statsStart;

	public long TrafficStatsElapsedMs
	{
		get { return (long)((Time.time - statsStart) * 1000f); }
	}

	public void TrafficStatsReset()
	{
		statsStart = Time.time;
		TrafficStatsGameLevel.TotalIncomingMessageCount = 0;
		TrafficStatsGameLevel.TotalOutgoingMessageCount = 0;
	}

	internal void Count(bool outgoing, int bytes)
	{
		TrafficStats stats = outgoing ? TrafficStatsOutgoing : TrafficStatsIncoming;
		stats.TotalPacketCount++;
		stats.ReliableCommandCount++;
		stats.TotalPacketBytes += bytes + stats.PackageHeaderSize;
		if (outgoing) {
			TrafficStatsGameLevel.TotalOutgoingMessageCount++;
		}
		else {
			TrafficStatsGameLevel.TotalIncomingMessageCount++;
		}
	}
}

public class PhotonClient
{
	public static PhotonClient Local = new PhotonClient(true);

	public readonly bool isLocal;
	public ClientState state = ClientState.PeerCreated;
	public PhotonPlayer player;
	public Room room;
	public readonly NetworkingPeer peer = new NetworkingPeer();
	// What a client that is not this program's (a test's other player) heard: callbacks and RPCs by name.
	public readonly List<string> Heard = new List<string>();
	internal readonly Queue<Action> pending = new Queue<Action>();

	public PhotonClient(bool isLocal)
	{
		this.isLocal = isLocal;
		player = new PhotonPlayer(-1, isLocal, "");
	}

	public bool connected
	{
		get { return state != ClientState.PeerCreated && state != ClientState.Disconnected && state != ClientState.ConnectingToMasterserver; }
	}

	internal void Callback(Action<IPunCallbacks> call)
	{
		pending.Enqueue(() => {
			if (!isLocal) {
				Heard.Add(call.Method.Name);
				return;
			}
			foreach (IPunCallbacks target in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().OfType<IPunCallbacks>()) {
				call(target);
			}
		});
		if (isLocal) {
			PhotonHandler.Ensure();
		}
	}

	public bool Connect(string address)
	{
		if (string.IsNullOrEmpty(address) || connected) {
			return false;
		}
		state = ClientState.ConnectingToMasterserver;
		pending.Enqueue(() => {
			state = ClientState.ConnectedToMaster;
		});
		Callback(c => c.OnConnectedToPhoton());
		Callback(c => c.OnConnectedToMaster());
		return true;
	}

	public void Disconnect()
	{
		if (room != null) {
			LeaveRoom();
		}
		state = ClientState.PeerCreated;
		Callback(c => c.OnDisconnectedFromPhoton());
	}

	private void Enter(Room joined)
	{
		room = joined;
		player = new PhotonPlayer(PhotonServer.NewActorId(), isLocal, player.name);
		foreach (KeyValuePair<object, object> pair in PhotonNetwork.pendingPlayerProperties(this)) {
			player.customProperties[pair.Key] = pair.Value;
		}
		player.room = joined;
		if (joined.clients.Count == 0) {
			joined.masterClientId = player.ID;
		}
		foreach (PhotonClient other in joined.clients) {
			other.Callback(c => c.OnPhotonPlayerConnected(player));
		}
		joined.clients.Add(this);
		state = ClientState.Joined;
		foreach (object[] rpc in joined.bufferedRpcs.ToArray()) {
			Deliver(this, (PhotonPlayer)rpc[0], (int)rpc[1], (string)rpc[2], (object[])rpc[3]);
		}
		Callback(c => c.OnJoinedRoom());
	}

	public void CreateRoom(string roomName, RoomOptions options, TypedLobby lobby)
	{
		Room created = room == null && connected ? PhotonServer.Create(roomName, options ?? new RoomOptions(), lobby) : null;
		if (created == null) {
			Callback(c => c.OnPhotonCreateRoomFailed(new object[] { ErrorCode.GameIdAlreadyExists, "A game with the specified id already exist." }));
			return;
		}
		Enter(created);
		Callback(c => c.OnCreatedRoom());
	}

	public void JoinRoom(string roomName)
	{
		Room target;
		if (!PhotonServer.Rooms.TryGetValue(roomName, out target) || !target.open || target.IsFull || room != null) {
			Callback(c => c.OnPhotonJoinRoomFailed(new object[] { ErrorCode.GameDoesNotExist, "Game does not exist" }));
			return;
		}
		Enter(target);
	}

	public void JoinRandomRoom(Hashtable expected, TypedLobby lobby, string sqlFilter)
	{
		Room target = room == null ? PhotonServer.FindRandom(expected, lobby, sqlFilter) : null;
		if (target == null) {
			Callback(c => c.OnPhotonRandomJoinFailed(new object[] { ErrorCode.NoRandomMatchFound, "No match found" }));
			return;
		}
		Enter(target);
	}

	public void LeaveRoom()
	{
		if (room == null) {
			return;
		}
		PhotonServer.Leave(room, this);
		room = null;
		player.room = null;
		state = ClientState.ConnectedToMaster;
		Callback(c => c.OnLeftRoom());
	}

	// Sends an RPC for a view to the targeted players of the room; buffered ones reach later joiners too.
	public void SendRpc(int viewID, string methodName, PhotonTargets target, object[] parameters)
	{
		if (room == null) {
			return;
		}
		if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer) {
			room.bufferedRpcs.Add(new object[] { player, viewID, methodName, parameters });
		}
		foreach (PhotonClient client in room.clients.ToArray()) {
			bool self = client == this;
			bool send = target == PhotonTargets.MasterClient ? client.player.isMasterClient
				: !self || target == PhotonTargets.All || target == PhotonTargets.AllBuffered || target == PhotonTargets.AllViaServer || target == PhotonTargets.AllBufferedViaServer;
			if (send) {
				if (!self) {
					peer.Count(true, methodName.Length + parameters.Length * 8);
				}
				Deliver(client, player, viewID, methodName, parameters);
			}
		}
	}

	private static void Deliver(PhotonClient to, PhotonPlayer sender, int viewID, string methodName, object[] parameters)
	{
		to.pending.Enqueue(() => {
			if (to.player != sender) {
				to.peer.Count(false, methodName.Length + parameters.Length * 8);
			}
			if (!to.isLocal) {
				to.Heard.Add(methodName);
				return;
			}
			PhotonView view = UnityEngine.Object.FindObjectsOfType<PhotonView>().FirstOrDefault(v => v.viewID == viewID);
			if (view != null) {
				view.Invoke(methodName, parameters, new PhotonMessageInfo(sender, view));
			}
		});
		if (to.isLocal) {
			PhotonHandler.Ensure();
		}
	}

	// Runs what reached this client since the last frame.
	public void Dispatch()
	{
		int count = pending.Count;
		for (int i = 0; i < count; i++) {
			pending.Dequeue()();
		}
	}
}

// Delivers the local client's callbacks and RPCs on the frame after they were queued, as PUN's handler does.
public class PhotonHandler : MonoBehaviour
{
	private static PhotonHandler instance;

	internal static void Ensure()
	{
		if (instance == null) {
			GameObject go = new GameObject("PhotonMono");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<PhotonHandler>();
		}
	}

	void Update()
	{
		PhotonClient.Local.Dispatch();
	}
}

public class PhotonView : MonoBehaviour
{
	public int viewID;
	public int ownerId;

	public bool isSceneView
	{
		get { return ownerId == 0; }
	}

	public bool isMine
	{
		get { return ownerId == PhotonNetwork.player.ID || (isSceneView && PhotonNetwork.isMasterClient); }
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonClient.Local.SendRpc(viewID, methodName, target, parameters);
	}

	internal void Invoke(string methodName, object[] parameters, PhotonMessageInfo info)
	{
		foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>()) {
			foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (method.Name != methodName || !method.IsDefined(typeof(PunRPC), true)) {
					continue;
				}
				ParameterInfo[] declared = method.GetParameters();
				object[] args = declared.Length == parameters.Length + 1 ? parameters.Concat(new object[] { info }).ToArray() : parameters;
				method.Invoke(behaviour, args);
			}
		}
	}
}

public static class PhotonNetwork
{
	private static readonly Dictionary<PhotonClient, Hashtable> playerProperties = new Dictionary<PhotonClient, Hashtable>();

	public static float BackgroundTimeout = 60f;
	public static PhotonLogLevel logLevel = PhotonLogLevel.ErrorsOnly;
	public static bool autoJoinLobby = true;
	public static bool automaticallySyncScene;
	public static bool autoCleanUpPlayerObjects = true;
	public static bool isMessageQueueRunning = true;
	public static int sendRate = 20;
	public static int sendRateOnSerialize = 10;
	public static AuthenticationValues AuthValues;

	private static PhotonClient Client
	{
		get { return PhotonClient.Local; }
	}

	internal static Hashtable pendingPlayerProperties(PhotonClient client)
	{
		Hashtable props;
		return playerProperties.TryGetValue(client, out props) ? props : new Hashtable();
	}

	public static NetworkingPeer networkingPeer
	{
		get { return Client.peer; }
	}

	public static ClientState connectionStateDetailed
	{
		get { return Client.state; }
	}

	public static ConnectionState connectionState
	{
		get {
			if (Client.state == ClientState.ConnectingToMasterserver) {
				return ConnectionState.Connecting;
			}
			return Client.connected ? ConnectionState.Connected : ConnectionState.Disconnected;
		}
	}

	public static bool connected
	{
		get { return Client.connected; }
	}

	public static bool connectedAndReady
	{
		get { return Client.connected && Client.state != ClientState.Joining && Client.state != ClientState.Leaving; }
	}

	public static ServerConnection Server
	{
		get { return Client.room != null ? ServerConnection.GameServer : ServerConnection.MasterServer; }
	}

	public static bool inRoom
	{
		get { return Client.room != null; }
	}

	public static Room room
	{
		get { return Client.room; }
	}

	public static PhotonPlayer player
	{
		get { return Client.player; }
	}

	public static PhotonPlayer[] playerList
	{
		get { return Client.room == null ? new PhotonPlayer[0] : Client.room.clients.Select(c => c.player).ToArray(); }
	}

	public static bool isMasterClient
	{
		get { return Client.player.isMasterClient; }
	}

	public static string playerName
	{
		get { return Client.player.name; }
		set { Client.player.name = value; }
	}

	public static void SetPlayerCustomProperties(Hashtable customProperties)
	{
		Hashtable props = pendingPlayerProperties(Client);
		foreach (KeyValuePair<object, object> pair in customProperties) {
			props[pair.Key] = pair.Value;
			Client.player.customProperties[pair.Key] = pair.Value;
		}
		playerProperties[Client] = props;
	}

	public static bool ConnectToMaster(string masterServerAddress, int port, string appID, string gameVersion)
	{
		return Client.Connect(masterServerAddress);
	}

	public static bool Reconnect()
	{
		return Client.Connect("reconnect");
	}

	public static void Disconnect()
	{
		Client.Disconnect();
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		Client.CreateRoom(roomName, roomOptions, typedLobby);
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		Client.JoinRoom(roomName);
		return true;
	}

	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter)
	{
		Client.JoinRandomRoom(expectedCustomRoomProperties, typedLobby, sqlLobbyFilter);
		return true;
	}

	public static bool LeaveRoom()
	{
		Client.LeaveRoom();
		return true;
	}

	public static void SendOutgoingCommands()
	{
	}

	// Instantiates a Resources prefab for this player with its views owned by it.
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null) {
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation);
		int index = 1;
		foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true)) {
			view.ownerId = player.ID;
			view.viewID = player.ID * 1000 + index++;
		}
		return go;
	}
}
