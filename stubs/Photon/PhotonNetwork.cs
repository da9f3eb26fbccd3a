// Stand-in for Photon PUN's client: PhotonNetwork (the local client), PhotonView, IPunCallbacks, the peer's counters.
// Each PhotonClient talks to the in-process PhotonServer, or through PhotonRelay to one in another process;
// a test can make a second client to play the other side.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;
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
	void OnFailedToConnectToPhoton(DisconnectCause cause);
	void OnConnectionFail(DisconnectCause cause);
	void OnDisconnectedFromPhoton();
	void OnJoinedRoom();
	void OnPhotonPlayerConnected(PhotonPlayer newPlayer);
	void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer);
	void OnPhotonRandomJoinFailed(object[] codeAndMsg);
	void OnConnectedToMaster();
	void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged);
}

public class NetworkingPeer
{
	public DebugLevel DebugOut = DebugLevel.ERROR;
	public readonly TrafficStatsGameLevel TrafficStatsGameLevel = new TrafficStatsGameLevel();
	public readonly TrafficStats TrafficStatsIncoming = new TrafficStats();
	public readonly TrafficStats TrafficStatsOutgoing = new TrafficStats();
	public bool TrafficStatsEnabled;
	/// <summary>
	/// Nothing in this stub measures these; the real peer keeps round-trip time, its variance and
	/// resent commands up to date from the connection.
	/// </summary>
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
		if (!TrafficStatsEnabled) {
			return;
		}
		TrafficStats stats = outgoing ? TrafficStatsOutgoing : TrafficStatsIncoming;
		// Every message counts as exactly one packet and one reliable command, with its size
		// estimated by the caller; the real peer counts the packets and commands it actually
		// sends.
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
	// Reach the server at the connect address through its relay when one listens there; else host the relay here.
	public bool ViaRelay;
	internal readonly Queue<Action> pending = new Queue<Action>();
	internal readonly Hashtable playerProperties = new Hashtable();
	// The link to a server in another process (remote), or, on a relay's proxy of such a client, the link to it.
	internal PhotonLink remote, proxyOf;
	private readonly Dictionary<int, PhotonPlayer> known = new Dictionary<int, PhotonPlayer>();
	private string lastAddress;
	private int lastPort;

	public PhotonClient(bool isLocal)
	{
		this.isLocal = isLocal;
		player = new PhotonPlayer(-1, isLocal, "");
	}

	public bool connected
	{
		get { return state != ClientState.PeerCreated && state != ClientState.ConnectingToMasterserver; }
	}

	// A relay's proxy sends at once what its client hears, with the state it reports then.
	internal void Callback(string name, params object[] args)
	{
		if (proxyOf != null) {
			proxyOf.Write(new JObject { ["cb"] = name, ["a"] = PhotonLink.Pack(args) }, this);
			return;
		}
		pending.Enqueue(() => Raise(name, args));
		if (isLocal) {
			PhotonHandler.Ensure();
		}
	}

	private void Raise(string name, object[] args)
	{
		if (!isLocal) {
			Heard.Add(name);
			return;
		}
		MethodInfo method = typeof(IPunCallbacks).GetMethod(name);
		// Only behaviours that implement IPunCallbacks hear callbacks here, and only on active
		// objects; PUN sends the message by name to any MonoBehaviour that has the method.
		foreach (IPunCallbacks target in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().OfType<IPunCallbacks>()) {
			method.Invoke(target, args);
		}
	}

	public bool Connect(string address, int port)
	{
		if (string.IsNullOrEmpty(address) || connected) {
			return false;
		}
		lastAddress = address;
		lastPort = port;
		state = ClientState.ConnectingToMasterserver;
		// Through a relay: the one at the address, else this copy hosts it, unless another has just started it.
		if (ViaRelay && !(isLocal && PhotonRelay.Serves(address, port))) {
			remote = PhotonLink.Open(address, port, this);
			if (remote == null && !PhotonRelay.Start(address, port) && (remote = PhotonLink.Open(address, port, this)) == null) {
				state = ClientState.PeerCreated;
				Callback("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
				return true;
			}
		}
		if (remote != null) {
			remote.Send("SetPlayer", player.name, playerProperties);
			remote.Send("Connect", address);
		}
		else {
			pending.Enqueue(() => {
				// This reaches ConnectedToMaster and raises OnConnectedToMaster whatever
				// autoJoinLobby is; with autoJoinLobby set, PUN joins the lobby and calls
				// OnJoinedLobby instead.
				state = ClientState.ConnectedToMaster;
				Callback("OnConnectedToPhoton");
				Callback("OnConnectedToMaster");
			});
		}
		if (isLocal) {
			PhotonHandler.Ensure();
		}
		return true;
	}

	public bool Reconnect()
	{
		return Connect(lastAddress ?? "reconnect", lastPort);
	}

	public void Disconnect()
	{
		if (remote != null) {
			remote.Send("Disconnect");
			remote.Close();
			Dropped(null);
			return;
		}
		if (room != null) {
			LeaveRoom();
		}
		state = ClientState.PeerCreated;
		Callback("OnDisconnectedFromPhoton");
	}

	// The link to the relay closed: back to a fresh peer, telling why when it was not asked for.
	private void Dropped(object cause)
	{
		remote = null;
		room = null;
		player.room = null;
		state = ClientState.PeerCreated;
		if (cause != null) {
			Callback("OnConnectionFail", cause);
		}
		Callback("OnDisconnectedFromPhoton");
	}

	public void SetPlayerProperties(Hashtable properties)
	{
		foreach (KeyValuePair<object, object> pair in properties) {
			playerProperties[pair.Key] = pair.Value;
			player.customProperties[pair.Key] = pair.Value;
		}
		if (remote != null) {
			remote.Send("SetPlayer", player.name, playerProperties);
		}
	}

	private void Enter(Room joined)
	{
		room = joined;
		player = new PhotonPlayer(PhotonServer.NewActorId(), isLocal, player.name);
		foreach (KeyValuePair<object, object> pair in playerProperties) {
			player.customProperties[pair.Key] = pair.Value;
		}
		player.room = joined;
		if (joined.clients.Count == 0) {
			joined.masterClientId = player.ID;
		}
		joined.clients.Add(this);
		foreach (PhotonClient other in joined.clients) {
			if (other != this) {
				other.Callback("OnPhotonPlayerConnected", player);
			}
		}
		state = ClientState.Joined;
		foreach (object[] rpc in joined.bufferedRpcs.ToArray()) {
			Deliver(this, (PhotonPlayer)rpc[0], (int)rpc[1], (string)rpc[2], (object[])rpc[3]);
		}
		Callback("OnJoinedRoom");
	}

	public void CreateRoom(string roomName, RoomOptions options, TypedLobby lobby)
	{
		if (remote != null) {
			remote.Send("CreateRoom", roomName, options, lobby);
			return;
		}
		// Not being connected, or already being in a room, also fails here as GameIdAlreadyExists;
		// PUN logs an error and its CreateRoom returns false with no callback.
		Room created = room == null && connected ? PhotonServer.Create(roomName, options ?? new RoomOptions(), lobby) : null;
		if (created == null) {
			Callback("OnPhotonCreateRoomFailed", (object)new object[] { ErrorCode.GameIdAlreadyExists, "A game with the specified id already exist." });
			return;
		}
		Enter(created);
		Callback("OnCreatedRoom");
	}

	public void JoinRoom(string roomName)
	{
		if (remote != null) {
			remote.Send("JoinRoom", roomName);
			return;
		}
		Room target;
		// A closed or full room is reported as GameDoesNotExist too, where the Photon server
		// answers GameClosed or GameFull.
		if (!PhotonServer.Rooms.TryGetValue(roomName, out target) || !target.open || target.IsFull || room != null) {
			Callback("OnPhotonJoinRoomFailed", (object)new object[] { ErrorCode.GameDoesNotExist, "Game does not exist" });
			return;
		}
		Enter(target);
	}

	public void JoinRandomRoom(Hashtable expected, TypedLobby lobby, string sqlFilter)
	{
		if (remote != null) {
			remote.Send("JoinRandomRoom", expected, lobby, sqlFilter);
			return;
		}
		Room target = room == null ? PhotonServer.FindRandom(expected, lobby, sqlFilter) : null;
		if (target == null) {
			Callback("OnPhotonRandomJoinFailed", (object)new object[] { ErrorCode.NoRandomMatchFound, "No match found" });
			return;
		}
		Enter(target);
	}

	public void LeaveRoom()
	{
		if (remote != null) {
			remote.Send("LeaveRoom");
			return;
		}
		if (room == null) {
			return;
		}
		PhotonServer.Leave(room, this);
		room = null;
		player.room = null;
		// The client returns to ConnectedToMaster with OnLeftRoom only; PUN reconnects to the
		// master server and then raises OnConnectedToMaster or OnJoinedLobby.
		state = ClientState.ConnectedToMaster;
		Callback("OnLeftRoom");
	}

	// Sends an RPC for a view to the targeted players of the room; buffered ones reach later joiners too.
	public void SendRpc(int viewID, string methodName, PhotonTargets target, object[] parameters)
	{
		if (room == null) {
			return;
		}
		if (remote != null) {
			remote.Send("SendRpc", viewID, methodName, target, parameters);
		}
		else if (target == PhotonTargets.OthersBuffered) {
			room.bufferedRpcs.Add(new object[] { player, viewID, methodName, parameters });
		}
		// Counted once per recipient, whether the server is in this process or behind the relay.
		foreach (PhotonClient client in room.clients.ToArray()) {
			bool self = client == this;
			// With All or AllBuffered, the sender's own method is never called, because the sender
			// is skipped; PUN runs it for the sender too.
			if (target == PhotonTargets.MasterClient ? client.player.isMasterClient : !self) {
				if (!self) {
					peer.Count(true, methodName.Length + parameters.Length * 8);
				}
				if (remote == null) {
					Deliver(client, player, viewID, methodName, parameters);
				}
			}
		}
	}

	private static void Deliver(PhotonClient to, PhotonPlayer sender, int viewID, string methodName, object[] parameters)
	{
		if (to.proxyOf != null) {
			to.proxyOf.Write(new JObject { ["rpc"] = methodName, ["v"] = viewID, ["from"] = PhotonLink.Pack(sender), ["a"] = PhotonLink.Pack(parameters) }, to);
			return;
		}
		to.pending.Enqueue(() => to.Receive(sender, viewID, methodName, parameters));
		if (to.isLocal) {
			PhotonHandler.Ensure();
		}
	}

	private void Receive(PhotonPlayer sender, int viewID, string methodName, object[] parameters)
	{
		if (player.ID != sender.ID) {
			peer.Count(false, methodName.Length + parameters.Length * 8);
			if (isLocal && PhotonNetwork.logLevel == PhotonLogLevel.Full) {
				Debug.Log("Photon: " + methodName + " from " + sender + " on view " + viewID);
			}
		}
		if (!isLocal) {
			Heard.Add(methodName);
			return;
		}
		// A view on an inactive object is not found, and an RPC for no view is dropped silently;
		// PUN looks the view up by id and logs a warning when it is missing.
		PhotonView view = UnityEngine.Object.FindObjectsOfType<PhotonView>().FirstOrDefault(v => v.viewID == viewID);
		if (view != null) {
			view.Invoke(methodName, parameters, new PhotonMessageInfo(sender, view));
		}
	}

	// A line from the relay: first the state it reports (this client's player and room), then the callback or RPC.
	internal void Take(JObject message)
	{
		JArray me = (JArray)message["s"]["me"];
		state = (ClientState)(int)message["s"]["st"];
		player = Known((int)me[1], (string)me[2], (Hashtable)PhotonLink.Unpack(me[3], this), isLocal);
		JArray roomState = message["s"]["room"] as JArray;
		if (roomState == null) {
			room = null;
			player.room = null;
		}
		else {
			if (room == null || room.name != (string)roomState[0]) {
				room = new Room((string)roomState[0]) { mirrorOf = this };
			}
			IEnumerable<PhotonClient> members = roomState[6].Select(p => (PhotonPlayer)PhotonLink.Unpack(p, this)).Select(p => p == player ? this : new PhotonClient(false) { player = p });
			room.Mirror((bool)roomState[1], (bool)roomState[2], (byte)roomState[3], (Hashtable)PhotonLink.Unpack(roomState[4], this), (int)roomState[5], members.ToList());
		}
		object[] args = (object[])PhotonLink.Unpack(message["a"], this);
		if (message["cb"] != null) {
			Raise((string)message["cb"], args);
		}
		else {
			Receive((PhotonPlayer)PhotonLink.Unpack(message["from"], this), (int)message["v"], (string)message["rpc"], args);
		}
	}

	internal PhotonPlayer Known(int id, string name, Hashtable properties, bool mine)
	{
		PhotonPlayer found;
		if (!known.TryGetValue(id, out found)) {
			known[id] = found = new PhotonPlayer(id, mine, name);
		}
		found.name = name;
		found.customProperties.Clear();
		foreach (KeyValuePair<object, object> pair in properties) {
			found.customProperties[pair.Key] = pair.Value;
		}
		return found;
	}

	// Runs what reached this client since the last frame, after reading what its relay link brought.
	public void Dispatch()
	{
		if (remote != null) {
			foreach (JObject message in remote.Receive()) {
				pending.Enqueue(() => Take(message));
			}
			if (remote.Closed) {
				pending.Enqueue(() => Dropped(DisconnectCause.DisconnectByServerLogic));
			}
		}
		int count = pending.Count;
		for (int i = 0; i < count; i++) {
			try {
				pending.Dequeue()();
			}
			catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}
	}
}

// Delivers the local client's callbacks and RPCs on the frame after they were queued, as PUN's handler does; runs the relay.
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

	// While the message queue is paused (a scene loading), what came in waits.
	void Update()
	{
		PhotonRelay.Pump();
		if (PhotonNetwork.isMessageQueueRunning) {
			PhotonClient.Local.Dispatch();
		}
	}
}

public class PhotonView : MonoBehaviour
{
	public const int MaxViewIds = 1000;
	public int ownerId;
	[SerializeField]
	private int viewIdField;

	// A view id tells its owner: the player whose actor number is the id's thousands (0: the scene).
	public int viewID
	{
		get { return viewIdField; }
		set {
			viewIdField = value;
			ownerId = value / MaxViewIds;
		}
	}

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
		// This is the same test as connected here; in PUN it is false while the client is between
		// servers or authenticating.
		get { return Client.connected; }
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
		Client.SetPlayerProperties(customProperties);
	}

	public static bool ConnectToMaster(string masterServerAddress, int port, string appID, string gameVersion)
	{
		// The appID and gameVersion are ignored, and the port is too when no relay is used.
		return Client.Connect(masterServerAddress, port);
	}

	public static bool Reconnect()
	{
		return Client.Reconnect();
	}

	public static void Disconnect()
	{
		Client.Disconnect();
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		// This always returns true, as do the other room calls below, even when the request fails;
		// PUN returns false when the client cannot send it.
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
		// The expectedMaxPlayers and matchingType arguments are ignored; the first room that fits
		// is taken.
		Client.JoinRandomRoom(expectedCustomRoomProperties, typedLobby, sqlLobbyFilter);
		return true;
	}

	public static bool LeaveRoom()
	{
		Client.LeaveRoom();
		return true;
	}

	/// <summary>
	/// This does nothing here; PUN sends its queued commands at once.
	/// </summary>
	public static void SendOutgoingCommands()
	{
	}

	// Instantiates a Resources prefab for this player with its views owned by it.
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		// Only this process gets the object; PUN also has every other player in the room
		// instantiate it, and returns null when the client is not in a room.
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null) {
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation);
		int index = 1;
		foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true)) {
			view.ownerId = player.ID;
			view.viewID = player.ID * PhotonView.MaxViewIds + index++;
		}
		return go;
	}
}
