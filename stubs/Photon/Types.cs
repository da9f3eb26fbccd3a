// Stand-in for Photon PUN's and ExitGames.Client.Photon's plain types: enums, options, players, rooms and the traffic counters.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	// Photon's Hashtable: a missing key reads as null.
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get {
				object value;
				return TryGetValue(key, out value) ? value : null;
			}
			set { base[key] = value; }
		}
	}

	/// <summary>
	/// Only ERROR is defined here, while Photon's DebugLevel also has OFF, WARNING, INFO and ALL.
	/// </summary>
	public enum DebugLevel : byte { ERROR = 1 }

	public class OperationResponse
	{
		public byte OperationCode;
		public short ReturnCode;
		public string DebugMessage;

		public override string ToString()
		{
			return "OperationResponse " + OperationCode + ": ReturnCode: " + ReturnCode + " (" + DebugMessage + ")";
		}
	}

	public class TrafficStatsGameLevel
	{
		public int TotalOutgoingMessageCount { get; internal set; }
		public int TotalIncomingMessageCount { get; internal set; }
		public int LongestDeltaBetweenSending { get; internal set; }
		public int LongestDeltaBetweenDispatching { get; internal set; }
		public int LongestEventCallback { get; internal set; }
		public byte LongestEventCallbackCode { get; internal set; }
		public int LongestOpResponseCallback { get; internal set; }
		public byte LongestOpResponseCallbackOpCode { get; internal set; }

		public int TotalMessageCount
		{
			get { return TotalOutgoingMessageCount + TotalIncomingMessageCount; }
		}
	}

	public class TrafficStats
	{
		public int PackageHeaderSize = 12;
		public int ReliableCommandCount { get; internal set; }
		public int TotalPacketCount { get; internal set; }
		public int TotalPacketBytes { get; internal set; }

		public override string ToString()
		{
			return string.Format("TotalPacketBytes: {0} TotalCommandsInPackets: {1} TotalPacketCount: {2}", TotalPacketBytes, ReliableCommandCount, TotalPacketCount);
		}
	}
}

public enum PhotonLogLevel { ErrorsOnly, Informational, Full }

/// <summary>
/// Only three of PUN's targets are defined here, counted from zero, while PUN's enum starts with
/// All, so Others is 1 there and 0 here.
/// </summary>
public enum PhotonTargets { Others, MasterClient, OthersBuffered }

public enum ClientState { PeerCreated, ConnectingToMasterserver, ConnectedToMaster, Joined }

public enum ConnectionState { Disconnected, Connecting, Connected }

public enum ServerConnection { MasterServer, GameServer }

public enum DisconnectCause { ExceptionOnConnect, DisconnectByClientTimeout, DisconnectByServerLogic }

public enum LobbyType : byte { Default = 0, SqlLobby = 2 }

public enum MatchmakingMode : byte { FillRoom = 0 }

public enum CustomAuthenticationType : byte { Custom = 0, None = byte.MaxValue }

public static class ErrorCode
{
	public const short GameIdAlreadyExists = 32766;
	public const short NoRandomMatchFound = 32760;
	public const short GameDoesNotExist = 32758;
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public class TypedLobby
{
	public string Name;
	public LobbyType Type;

	public TypedLobby(string name, LobbyType type)
	{
		Name = name;
		Type = type;
	}
}

public class RoomOptions
{
	public bool IsOpen = true;
	public bool IsVisible = true;
	public byte MaxPlayers;
	public int PlayerTtl;
	public ExitGames.Client.Photon.Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby;
}

public class AuthenticationValues
{
	public CustomAuthenticationType AuthType = CustomAuthenticationType.None;
	public string AuthPostData { get; private set; }

	/// <summary>
	/// An empty string is stored as given, while Photon stores null for null or empty data.
	/// </summary>
	public void SetAuthPostData(string stringData)
	{
		AuthPostData = stringData;
	}
}

public class PhotonPlayer
{
	public readonly int ID;
	public readonly bool isLocal;
	public string name;
	public readonly ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();
	internal Room room;

	internal PhotonPlayer(int id, bool isLocal, string name)
	{
		ID = id;
		this.isLocal = isLocal;
		this.name = name;
	}

	public bool isMasterClient
	{
		get { return room != null && room.masterClientId == ID; }
	}

	public override string ToString()
	{
		return "#" + ID + " '" + name + "'";
	}
}

public class PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly PhotonView photonView;

	public PhotonMessageInfo(PhotonPlayer sender, PhotonView view)
	{
		this.sender = sender;
		photonView = view;
	}
}
