// Stand-in for the network between a PUN client and a Photon server in another process: JSON lines over TCP on 127.0.0.1.
// The process that hosts the relay runs the PhotonServer; a client in another process has a proxy PhotonClient there.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonRelay
{
	private static TcpListener listener;
	private static readonly List<PhotonLink> links = new List<PhotonLink>();

	public static int Port { get; private set; }

	public static bool IsRunning
	{
		get { return listener != null; }
	}

	// The clients of other processes linked now.
	public static int LinkCount
	{
		get { return links.Count; }
	}

	// Serves this process's PhotonServer on the address (port 0: any free one); false when it is taken.
	public static bool Start(string address, int port)
	{
		Stop();
		string host;
		PhotonLink.Split(address, port, out host, out port);
		try {
			listener = new TcpListener(IPAddress.Parse(host), port);
			listener.Start();
		}
		catch (Exception e) when (e is SocketException || e is FormatException) {
			listener = null;
			return false;
		}
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		PhotonHandler.Ensure();
		Debug.Log("Photon relay: serving on " + listener.LocalEndpoint);
		return true;
	}

	public static void Stop()
	{
		foreach (PhotonLink link in links) {
			link.Close();
		}
		links.Clear();
		if (listener != null) {
			listener.Stop();
			listener = null;
		}
	}

	internal static bool Serves(string address, int port)
	{
		PhotonLink.Split(address, port, out _, out port);
		return listener != null && Port == port;
	}

	// The relay loop, one round a frame: takes new clients, runs what they asked, sends them what reached their proxies.
	internal static void Pump()
	{
		if (listener == null) {
			return;
		}
		while (listener.Pending()) {
			PhotonClient proxy = new PhotonClient(false);
			proxy.proxyOf = new PhotonLink(listener.AcceptTcpClient());
			links.Add(proxy.proxyOf);
			proxy.proxyOf.client = proxy;
		}
		foreach (PhotonLink link in links.ToArray()) {
			foreach (JObject message in link.Receive()) {
				Handle(link.client, (string)message["op"], (object[])PhotonLink.Unpack(message["a"], null));
			}
			if (link.Closed) {
				links.Remove(link);
				link.client.proxyOf = null;
				link.client.LeaveRoom();
			}
			link.client.Dispatch();
		}
	}

	private static void Handle(PhotonClient proxy, string op, object[] args)
	{
		switch (op) {
			case "SetPlayer":
				proxy.player.name = (string)args[0];
				proxy.SetPlayerProperties((Hashtable)args[1]);
				break;
			case "Connect": proxy.Connect((string)args[0], Port); break;
			case "Disconnect": proxy.Disconnect(); break;
			case "CreateRoom": proxy.CreateRoom((string)args[0], (RoomOptions)args[1], (TypedLobby)args[2]); break;
			case "JoinRoom": proxy.JoinRoom((string)args[0]); break;
			case "JoinRandomRoom": proxy.JoinRandomRoom((Hashtable)args[0], (TypedLobby)args[1], (string)args[2]); break;
			case "LeaveRoom": proxy.LeaveRoom(); break;
			case "SendRpc": proxy.SendRpc((int)args[0], (string)args[1], (PhotonTargets)args[2], (object[])args[3]); break;
			case "SetRoom":
				if (proxy.room != null) {
					proxy.room.open = (bool)args[0];
					proxy.room.visible = (bool)args[1];
				}
				break;
			case "SetRoomProperties":
				if (proxy.room != null) {
					proxy.room.SetCustomProperties((Hashtable)args[0]);
				}
				break;
			default:
				Debug.LogWarning("Photon relay: unknown operation " + op);
				break;
		}
	}
}

// One TCP connection of the relay, read without waiting: on the relay's side for a proxy, or a remote client's own.
public class PhotonLink
{
	public const int ConnectTimeoutMs = 1000;
	internal PhotonClient client;
	private readonly TcpClient tcp;
	private readonly List<byte> received = new List<byte>();

	public bool Closed { get; private set; }

	internal PhotonLink(TcpClient tcp)
	{
		this.tcp = tcp;
		tcp.NoDelay = true;
	}

	internal static void Split(string address, int defaultPort, out string host, out int port)
	{
		int colon = address.LastIndexOf(':');
		host = colon < 0 ? address : address.Substring(0, colon);
		port = colon < 0 ? defaultPort : int.Parse(address.Substring(colon + 1));
	}

	// Connects to a relay, waiting at most ConnectTimeoutMs; null when none answers.
	internal static PhotonLink Open(string address, int port, PhotonClient client)
	{
		string host;
		Split(address, port, out host, out port);
		TcpClient tcp = new TcpClient();
		try {
			if (tcp.ConnectAsync(host, port).Wait(ConnectTimeoutMs) && tcp.Connected) {
				return new PhotonLink(tcp) { client = client };
			}
		}
		catch (AggregateException) {
		}
		tcp.Close();
		return null;
	}

	internal void Send(string op, params object[] args)
	{
		Write(new JObject { ["op"] = op, ["a"] = Pack(args) }, null);
	}

	// Writes a line; from a proxy each line carries the state of its client first.
	internal void Write(JObject message, PhotonClient proxy)
	{
		if (proxy != null) {
			Room room = proxy.room;
			message["s"] = new JObject {
				["st"] = (int)proxy.state,
				["me"] = Pack(proxy.player),
				["room"] = room == null ? null : new JArray(room.name, room.open, room.visible, room.maxPlayers, Pack(room.customProperties), room.masterClientId, new JArray(room.clients.Select(c => Pack(c.player))))
			};
		}
		if (Closed) {
			return;
		}
		try {
			byte[] bytes = Encoding.UTF8.GetBytes(message.ToString(Formatting.None) + "\n");
			tcp.GetStream().Write(bytes, 0, bytes.Length);
		}
		catch (Exception e) when (e is System.IO.IOException || e is InvalidOperationException || e is ObjectDisposedException) {
			Closed = true;
		}
	}

	// The whole lines that arrived since the last call; marks the link closed when the other side has gone.
	internal List<JObject> Receive()
	{
		List<JObject> lines = new List<JObject>();
		try {
			while (!Closed && tcp.Available > 0) {
				byte[] buffer = new byte[tcp.Available];
				received.AddRange(buffer.Take(tcp.GetStream().Read(buffer, 0, buffer.Length)));
			}
			if (!Closed && tcp.Client.Poll(0, SelectMode.SelectRead) && tcp.Available == 0) {
				Closed = true;
			}
		}
		catch (Exception e) when (e is System.IO.IOException || e is SocketException || e is ObjectDisposedException) {
			Closed = true;
		}
		int end;
		while ((end = received.IndexOf((byte)'\n')) >= 0) {
			string line = Encoding.UTF8.GetString(received.GetRange(0, end).ToArray());
			received.RemoveRange(0, end + 1);
			try {
				lines.Add(JObject.Parse(line));
			}
			catch (JsonReaderException) {
				Debug.LogWarning("Photon relay: dropped a line that is not JSON");
			}
		}
		return lines;
	}

	internal void Close()
	{
		Closed = true;
		tcp.Close();
	}

	// A value with its type, so that the other side gets the same types back (an RPC's int stays an int).
	internal static JToken Pack(object value)
	{
		switch (value) {
			case null: return JValue.CreateNull();
			case Vector3 v: return new JArray("Vector3", v.x, v.y, v.z);
			case Hashtable h: return new JArray("Hashtable", new JArray(h.Select(p => new JArray(Pack(p.Key), Pack(p.Value)))));
			case object[] list: return new JArray("object[]", new JArray(list.Select(Pack)));
			case PhotonPlayer p: return new JArray("PhotonPlayer", p.ID, p.name, Pack(p.customProperties));
			case TypedLobby l: return new JArray("TypedLobby", l.Name, (int)l.Type);
			case RoomOptions o: return new JArray("RoomOptions", o.IsOpen, o.IsVisible, o.MaxPlayers, o.PlayerTtl, Pack(o.CustomRoomProperties), Pack(o.CustomRoomPropertiesForLobby));
		}
		Type type = value.GetType();
		return new JArray(type.FullName + ", " + type.Assembly.GetName().Name, JToken.FromObject(value));
	}

	// Players are taken as the given client knows them; only plain values, enums and their arrays come by type name.
	internal static object Unpack(JToken token, PhotonClient client)
	{
		if (token.Type == JTokenType.Null) {
			return null;
		}
		JArray packed = (JArray)token;
		switch ((string)packed[0]) {
			case "Vector3": return new Vector3((float)packed[1], (float)packed[2], (float)packed[3]);
			case "Hashtable":
				Hashtable table = new Hashtable();
				foreach (JArray pair in packed[1]) {
					table[Unpack(pair[0], client)] = Unpack(pair[1], client);
				}
				return table;
			case "object[]": return packed[1].Select(t => Unpack(t, client)).ToArray();
			case "PhotonPlayer": return client.Known((int)packed[1], (string)packed[2], (Hashtable)Unpack(packed[3], client), false);
			case "TypedLobby": return new TypedLobby((string)packed[1], (LobbyType)(int)packed[2]);
			case "RoomOptions":
				return new RoomOptions { IsOpen = (bool)packed[1], IsVisible = (bool)packed[2], MaxPlayers = (byte)packed[3], PlayerTtl = (int)packed[4],
					CustomRoomProperties = (Hashtable)Unpack(packed[5], client), CustomRoomPropertiesForLobby = (string[])Unpack(packed[6], client) };
		}
		Type type = Type.GetType((string)packed[0]);
		Type plain = type != null && type.IsArray ? type.GetElementType() : type;
		if (plain == null || !(plain.IsPrimitive || plain.IsEnum || plain == typeof(string))) {
			throw new FormatException("Photon relay: cannot take a value of type " + packed[0]);
		}
		return packed[1].ToObject(type);
	}
}
