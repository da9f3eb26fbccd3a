// Stand-in for the Photon master server, in process (and through PhotonRelay to other processes): lobbies with SQL filters on C0/C1, rooms, players, buffered RPCs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class Room
{
	public readonly string name;
	public byte maxPlayers;
	private bool isOpen = true, isVisible = true;
	// Set on a client's copy of a room that lives in another process: changes go to the relay.
	internal PhotonClient mirrorOf;
	public readonly Hashtable customProperties = new Hashtable();
	internal string[] lobbyProperties = new string[0];
	internal string lobbyName;
	internal int masterClientId;
	internal readonly List<PhotonClient> clients = new List<PhotonClient>();
	internal readonly List<object[]> bufferedRpcs = new List<object[]>();

	internal Room(string name)
	{
		this.name = name;
	}

	public int playerCount
	{
		get { return clients.Count; }
	}

	public bool open
	{
		get { return isOpen; }
		set { isOpen = value; SendState(); }
	}

	public bool visible
	{
		get { return isVisible; }
		set { isVisible = value; SendState(); }
	}

	private void SendState()
	{
		if (mirrorOf != null) {
			mirrorOf.remote.Send("SetRoom", isOpen, isVisible);
		}
	}

	// Takes the state that the relay reported for the room, without sending it back.
	internal void Mirror(bool open, bool visible, byte max, Hashtable properties, int master, IEnumerable<PhotonClient> members)
	{
		isOpen = open;
		isVisible = visible;
		maxPlayers = max;
		customProperties.Clear();
		foreach (KeyValuePair<object, object> pair in properties) {
			customProperties[pair.Key] = pair.Value;
		}
		masterClientId = master;
		clients.Clear();
		clients.AddRange(members);
		foreach (PhotonClient member in clients) {
			member.player.room = this;
		}
	}

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (mirrorOf != null) {
			mirrorOf.remote.Send("SetRoomProperties", propertiesToSet);
			return;
		}
		foreach (KeyValuePair<object, object> pair in propertiesToSet) {
			customProperties[pair.Key] = pair.Value;
		}
		foreach (PhotonClient client in clients) {
			client.Callback("OnPhotonCustomRoomPropertiesChanged", propertiesToSet);
		}
	}

	internal bool IsFull
	{
		get { return maxPlayers != 0 && clients.Count >= maxPlayers; }
	}
}

public static class PhotonServer
{
	internal static readonly Dictionary<string, Room> Rooms = new Dictionary<string, Room>();
	private static int nextActorId = 1;

	public static void Reset()
	{
		PhotonRelay.Stop();
		if (PhotonClient.Local.remote != null) {
			PhotonClient.Local.remote.Close();
		}
		Rooms.Clear();
		nextActorId = 1;
		PhotonClient.Local = new PhotonClient(true);
		PhotonNetwork.isMessageQueueRunning = true;
	}

	internal static int NewActorId()
	{
		return nextActorId++;
	}

	internal static Room Create(string roomName, RoomOptions options, TypedLobby lobby)
	{
		if (Rooms.ContainsKey(roomName)) {
			return null;
		}
		Room room = new Room(roomName) {
			open = options.IsOpen,
			visible = options.IsVisible,
			maxPlayers = options.MaxPlayers,
			lobbyName = lobby == null ? "" : lobby.Name,
			lobbyProperties = options.CustomRoomPropertiesForLobby ?? new string[0]
		};
		if (options.CustomRoomProperties != null) {
			foreach (KeyValuePair<object, object> pair in options.CustomRoomProperties) {
				room.customProperties[pair.Key] = pair.Value;
			}
		}
		Rooms[roomName] = room;
		return room;
	}

	internal static Room FindRandom(Hashtable expected, TypedLobby lobby, string sqlFilter)
	{
		string lobbyName = lobby == null ? "" : lobby.Name;
		return Rooms.Values.FirstOrDefault(r => r.open && r.visible && !r.IsFull && r.lobbyName == lobbyName
			&& (expected == null || expected.All(e => Equals(r.customProperties[e.Key], e.Value)))
			&& MatchesFilter(r, sqlFilter));
	}

	// A lobby filter such as "C0 = 12 AND C1 <= 5" (the comparisons the game sends) over the properties the room shows to the lobby.
	internal static bool MatchesFilter(Room room, string sqlFilter)
	{
		if (string.IsNullOrEmpty(sqlFilter)) {
			return true;
		}
		foreach (string term in Regex.Split(sqlFilter, @"\s+AND\s+", RegexOptions.IgnoreCase)) {
			// Only a term made of a key, = or <=, and an integer, joined to others by AND, is
			// understood; any other term makes the room fail to match. Photon's SQL lobby also
			// accepts other comparisons, OR and strings.
			Match m = Regex.Match(term.Trim(), @"^(\w+)\s*(<=|=)\s*(-?\d+)$");
			if (!m.Success) {
				return false;
			}
			string key = m.Groups[1].Value;
			object value = room.lobbyProperties.Contains(key) ? room.customProperties[key] : null;
			if (value == null) {
				return false;
			}
			long left = Convert.ToInt64(value), right = long.Parse(m.Groups[3].Value);
			if (m.Groups[2].Value == "=" ? left != right : left > right) {
				return false;
			}
		}
		return true;
	}

	internal static void Leave(Room room, PhotonClient client)
	{
		room.clients.Remove(client);
		if (room.clients.Count == 0) {
			Rooms.Remove(room.name);
			return;
		}
		foreach (PhotonClient other in room.clients) {
			other.Callback("OnPhotonPlayerDisconnected", client.player);
		}
		if (room.masterClientId == client.player.ID) {
			room.masterClientId = room.clients[0].player.ID;
			foreach (PhotonClient other in room.clients) {
				other.Callback("OnMasterClientSwitched", room.clients[0].player);
			}
		}
	}
}
