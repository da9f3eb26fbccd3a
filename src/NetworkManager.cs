/*
 * Wraps the Photon PUN API in a singleton that connects to a master server, matchmakes into quest
 * rooms and re-raises Photon callbacks as C# events for the game. Connect sends the player's
 * custom properties and, in some environments, custom auth data before connecting. Random
 * matchmaking records a fallback in static fields, and OnPhotonRandomJoinFailed reads them to
 * create a room instead. Room creation keeps the quest and visibility so OnPhotonCreateRoomFailed
 * can retry on a name clash. SendRPCAction and RPC_ReceiveAction send small numeric game-flow
 * signals between room members through the PhotonView on this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Main Photon Connection MonoBehaviour interface.
/// </summary>
public class NetworkManager : MonoSingleton<NetworkManager>, IPunCallbacks
{
	#region Internal variables
	/// <summary>
	/// Passed to ConnectToMaster as the game version.
	/// </summary>
	private const string PhotonVersion = "1.0";
	/// <summary>
	/// Field name inside the JSON object that Connect sends as custom authentication post data.
	/// </summary>
	private const string AuthKey = "auth_key";

    /// <summary>
    /// Only one cause has its own localization key; GetLocKeyForDisconnectCause maps every other
    /// cause to a default key.
    /// </summary>
    private static readonly Dictionary<DisconnectCause, string> LocKeyForDisconnectCause = new Dictionary<DisconnectCause, string>()
    {
        { DisconnectCause.DisconnectByClientTimeout, "ERROR_PHOTON_CLIENT_TIMEOUT" },
    };

    // >>> Room creation variables:
    /// <summary>
    /// 랜덤 방 매칭시 실패하면, 지역(타입)으로 퀘스트를 찾아 방 생성
    /// </summary>
    private static bool CreateRoomForTypeOnFailure = false;
    /// <summary>
    /// 랜덤 방 매칭시 실패하면, 퀘스트ID를 지정한 방 생성
    /// </summary>
    private static bool CreateRoomForQuestOnFailure = false;
    /// <summary>
    /// 공개 방 찾기를 실패 했을 때 설정된 지역(타입)으로 퀘스트를 찾아 방 생성
    /// </summary>
    private static Models.MasterData_Area.AreaTypes AreaType = Models.MasterData_Area.AreaTypes.None;
    /// <summary>
    /// 공개 방 찾기를 실패 했을 때 설정된 퀘스트로 방 생성
    /// </summary>
    private static Models.MasterData_Quest TargetQuest = null;

    /// <summary>
    /// Last arguments given to CreateRoomForQuest, kept so OnPhotonCreateRoomFailed can repeat the
    /// same request.
    /// </summary>
    private static Models.MasterData_Quest createRoomData_Quest = null;

    private static bool createRoomData_OpenMatchmaking = false;

    /// <summary>
    /// Counts retries after GameIdAlreadyExists; reset to zero when a room is created or when
    /// retrying stops.
    /// </summary>
    private static int createRoomData_CurrentRetryCount = 0;
    /// <summary>
    /// With 5, one request can reach the server six times: the first try plus five retries.
    /// </summary>
    private const int CreateRoomMaxRetry = 5;

    /// <summary>
    /// RPC 전송할 데이터들을 대기열에 넣고 일정 시간마다 패킷을 전송하는 컴포넌트
    /// </summary>
    public RPCMessagingQueueController QueueController { get; private set; }
    #endregion
	#region Network Logics

    /// <summary>
    /// Port passed to ConnectToMaster along with GameConfig.PhotonURL.
    /// </summary>
    private const int DefaultPort = 5055;

    /// <summary>
    /// Matchmaking (time out in second)
    /// </summary>
    public const int TimeOut_Matchmaking = 30;

    /// <summary>
    /// Battle Time id (time out in second)
    /// </summary>
    public const int TimeOut_Battle = 5;

    public static bool IsConnected { get { return (PhotonNetwork.connectedAndReady); } }
	/// <summary>
	/// Also true while not connected, so master-only logic still runs offline.
	/// </summary>
	public static bool IsMasterClient { get { return (PhotonNetwork.isMasterClient) || !IsConnected; } }
	/// <summary>
	/// True only when connected and ready on the master server, i.e. not inside a game server room.
	/// </summary>
	public static bool IsConnectedToMasterServer { get { return (PhotonNetwork.Server == ServerConnection.MasterServer) && IsConnected; } }
	#endregion

    #region Displaying Related Fields and Subscribe Methods

    // To update on playerlist each time a player connect/leave the room
    public event Action<PhotonPlayer> OnPhotonPlayerConnectedAction;
    /// <summary>
    /// Raised from the matching PUN callbacks, after logging; subscribers get the PhotonPlayer as
    /// Photon gave it.
    /// </summary>
    public event Action<PhotonPlayer> OnPhotonPlayerDisconnectedAction;

    // Current room informations 
    public event Action OnJoinedRoomAction;
    public event Action OnLeftRoomAction;

    public event Action<PhotonPlayer> OnMasterClientSwitchedAction;

    // To display all network related errors (from connection, leaving room, ...)
    public event Action<string> OnErrorAction;

    /// <summary>
    /// Disconnect Cause 메시지가 노출 되는게 좋지 않아 보임...
    /// </summary>
    public static string GetLocKeyForDisconnectCause(DisconnectCause cause)
    {
        // Keys missing from the table, or mapped to an empty string, both fall back to the default
        // key.
        string returnString = string.Empty;

        // Example: DisconnectByClientTimeout finds "ERROR_PHOTON_CLIENT_TIMEOUT"; any other cause
        // misses and ends up as "ERROR_PHOTON_DEFAULT".
        bool isSuccess = LocKeyForDisconnectCause.TryGetValue(cause, out returnString);
        if (isSuccess == false || string.IsNullOrEmpty(returnString))
        {
            returnString = "ERROR_PHOTON_DEFAULT";
        }

        return returnString;
    }
    #endregion

    public PhotonView PhotonView { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        // Global PUN settings are applied only while the peer is freshly created and unconnected,
        // so a later Awake cannot change them under a live connection.
        if (!PhotonNetwork.connected && PhotonNetwork.connectionStateDetailed == ClientState.PeerCreated)
        {
            // BackgroundTimeout gets the same 30 seconds used as the matchmaking timeout.
            PhotonNetwork.BackgroundTimeout = TimeOut_Matchmaking;
            PhotonNetwork.logLevel = PhotonLogLevel.ErrorsOnly;

            // No automatic lobby join, scene sync or cleanup of a leaving player's objects;
            // lobbies are chosen per call in the matchmaking methods.
            PhotonNetwork.autoJoinLobby = false;
            PhotonNetwork.automaticallySyncScene = false;
            PhotonNetwork.autoCleanUpPlayerObjects = false;
            PhotonNetwork.networkingPeer.DebugOut = ExitGames.Client.Photon.DebugLevel.ERROR;

            NetworkLog("send rate : " + PhotonNetwork.sendRate);
            NetworkLog("send rate on serialize : " + PhotonNetwork.sendRateOnSerialize);
        }

        // Both components are looked up on this GameObject; SendRPCAction needs PhotonView to be
        // present.
        QueueController = this.GetComponent<RPCMessagingQueueController>();
        PhotonView = this.GetComponent<PhotonView>();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Leaving the room and disconnecting here ends the Photon session when the singleton is
        // destroyed.
        LeaveRoomAndDisconnect();
    }

    #region Connectivity methods
    public static void Connect()
    {
        // A call while already connected does nothing, so existing settings and properties are
        // left as they are.
        if (!PhotonNetwork.connected)
        {
            
            PhotonNetwork.playerName = WebModelData.GetInstance.UserInfos.view_id;

            // Player custom properties are set before connecting, so they are already in place
            // when the client joins a room.
            Hashtable hashTable = new Hashtable();
            hashTable.Add("KEY_NICKNAME", WebModelData.GetInstance.UserInfos.nickname);
            hashTable.Add("KEY_VIEW_ID", WebModelData.GetInstance.UserInfos.view_id);

            Models.PlayerInfoModel my = null;
            
            // The player model comes from the current deck's owner when a deck exists; otherwise a
            // fresh model is generated.
            if (WebModelData.GetInstance.CurrentQuestModel.CurrentDeck != null)
            {
                my = WebModelData.GetInstance.CurrentQuestModel.CurrentDeck.PlayerOwner;
            }
            else
            {
                my = Models.PlayerInfoModel.GenerateMyModel();
            }

            string myJson = HTTP.JsonSerializer.Encode(my);
            hashTable.Add("KEY_PLAYERINFO", myJson);
            PhotonNetwork.SetPlayerCustomProperties(hashTable);

            string authKey = WebModelData.GetInstance.UserInfos.auth_key;
            // The auth key is wrapped in a JSON object keyed by AuthKey and sent as the POST body
            // of custom authentication.
            var data = new System.Collections.Hashtable();
            data.Add(AuthKey, authKey);
            string authValues = HTTP.JsonSerializer.Encode(data);

            bool connectAuth = false;
            // Custom authentication is turned on only for Production, Review and Staging;
            // Development and any other value connect without AuthValues.
            switch (VersionHolder.EnvType)
            {
                case GameConfig.EnvTypes.Production:
                case GameConfig.EnvTypes.Review:
                case GameConfig.EnvTypes.Staging:
                    connectAuth = true;
                    break;
                case GameConfig.EnvTypes.Development:
                default:
                    connectAuth = false;
                    break;
            }
            
            if (connectAuth)
            {
                PhotonNetwork.AuthValues = new AuthenticationValues();
                PhotonNetwork.AuthValues.AuthType = CustomAuthenticationType.Custom;
                PhotonNetwork.AuthValues.SetAuthPostData(authValues);
            }

            string photonUrl = GameConfig.PhotonURL;
            // The "0" argument is the application ID passed to ConnectToMaster.
            bool isConnected = PhotonNetwork.ConnectToMaster(photonUrl, DefaultPort, "0", PhotonVersion);

            // When ConnectToMaster returns false, a Reconnect is attempted once, without a result
            // check.
            if (!isConnected)
            {
                PhotonNetwork.Reconnect();
            }
        }
    }

    public static void Disconnect()
    {
        if (PhotonNetwork.connected)
        {
            // The message queue is turned back on first, so that disconnect callbacks are
            // delivered even if something else paused it.
            PhotonNetwork.isMessageQueueRunning = true;
            PhotonNetwork.Disconnect();
        }
    }

    /// <summary>
    /// 게임 종료 시 연결을 종료해야하는 경우 사용
    /// </summary>
    public static Coroutine FullDisconnect()
    {
        // Callers can yield the returned Coroutine to wait until the client is fully disconnected.
        return MonoSingleton<NetworkManager>.GetInstance.StartCoroutine(MonoSingleton<NetworkManager>.GetInstance.FullDisconnect_IE());
    }

    IEnumerator FullDisconnect_IE()
    {
        PhotonNetwork.isMessageQueueRunning = true;
        LeaveRoomAndDisconnect();

        // PeerCreated is the state the peer returns to after a complete disconnect; the loop
        // checks it once per frame.
        while (PhotonNetwork.connectionStateDetailed != ClientState.PeerCreated)
        {
            yield return null;
        }
    }
    #endregion

    #region Network instantiate methods
    public static GameObject NetInstantiate(GameObject obj, Vector3 position, Quaternion rotation)
    {
        GameObject netObj = null;
        // Inside a room the object is spawned over the network by prefab name, so the prefab must
        // be loadable by that name; outside a room a plain local copy of the prefab is made.
        if (PhotonNetwork.inRoom)
        {
            netObj = PhotonNetwork.Instantiate(obj.name, position, rotation, 0);
        }
        else
        {
            netObj = GameObject.Instantiate(obj, position, rotation);
        }

        return netObj;
    }
    #endregion

    #region Matchmaking and rooms creation methods
    public static void JoinOrCreateRandomRoomForType(Models.MasterData_Area.AreaTypes areaType)
    {
        if (!PhotonNetwork.inRoom)
        {
           // These flags tell OnPhotonRandomJoinFailed to fall back to CreateRandomRoomForType
           // with AreaType when no room matches.
           CreateRoomForTypeOnFailure = true;
            CreateRoomForQuestOnFailure = false;
            AreaType = areaType;
            
            Hashtable expectedCustomRoomProperties = new Hashtable();
            // Each area type has its own SQL lobby, named by the enum's string, so searches only
            // see rooms created for the same area.
            TypedLobby sqlLobby = new TypedLobby(areaType.ToString(), LobbyType.SqlLobby);
            string sqlLobbyFilter = string.Empty;
            // C1 holds a room's required minimum level; with a user level of 12 the filter is "C1
            // <= 12", matching rooms the player is allowed into.
            sqlLobbyFilter = string.Format("C1 <= {0}", WebModelData.GetInstance.UserInfos.level);

            NetworkLog("Join random room for type : " + areaType.ToString());

            // Passing 0 as the max players accepts rooms of any size, and FillRoom prefers rooms
            // that are closest to full.
            PhotonNetwork.JoinRandomRoom(expectedCustomRoomProperties,
                                         0,
                                         MatchmakingMode.FillRoom,
                                         sqlLobby,
                                         sqlLobbyFilter);
        }
    }

    public static void JoinOrCreateRandomRoomForQuest(Models.MasterData_Quest quest)
    {
        if (!PhotonNetwork.inRoom)
        {
            // The quest fallback is set and the type fallback cleared, so a failed join makes a
            // new room for exactly this quest.
            CreateRoomForQuestOnFailure = true;
            CreateRoomForTypeOnFailure = false;
            TargetQuest = quest;

            TypedLobby sqlLobby = new TypedLobby(quest.Area.NetworkAreaType.ToString(), LobbyType.SqlLobby);
            // C0 holds the quest ID, so only rooms for this quest match; for quest_id 305 the
            // filter is "C0 = 305".
            string sqlLobbyFilter = string.Format("C0 = {0}", quest.quest_id);

            NetworkLog("Join random room for quest ID : " + quest.quest_id);

            PhotonNetwork.JoinRandomRoom(null,
                                         0,
                                         MatchmakingMode.FillRoom,
                                         sqlLobby,
                                         sqlLobbyFilter);
        }
    }

    /// <summary>
    /// 특별한 로직 없이 지정된 파라메터로 바로 방 생성
    /// </summary>
    public static void CreateRoomForQuest(Models.MasterData_Quest quest, bool openMatchmaking = false)
    {
            // Does nothing inside a room or for a null quest, which also ends the retry chain if
            // the stored quest is null.
            if (!PhotonNetwork.inRoom && quest != null)
            {
            // Stored before the request so OnPhotonCreateRoomFailed can resend it unchanged.
            createRoomData_Quest = quest;
            createRoomData_OpenMatchmaking = openMatchmaking;

            // The room always starts open for joins by name; it shows up in random matchmaking
            // only when openMatchmaking is true.
            RoomOptions roomOptions = new RoomOptions()
            {
                IsOpen = true,
                IsVisible = openMatchmaking,
                CustomRoomPropertiesForLobby = new string[] { "C0", "C1" }
            };

            // Only C0 and C1 are listed as lobby properties, so only they can be used in the SQL
            // filters of the join methods.
            Hashtable customProp = new Hashtable();
            customProp.Add("C0", quest.quest_id);       // Quest Number
            customProp.Add("C1", quest.multi_min_rank); // Min Lv (Required Lv)
            customProp.Add("is_matching", openMatchmaking); // Matching 옵션은 CustomProperty 설정
            customProp.Add("quest_id", quest.quest_id);       // Quest Number
            roomOptions.CustomRoomProperties = customProp;

            TypedLobby sqlLobby = new TypedLobby(quest.Area.NetworkAreaType.ToString(), LobbyType.SqlLobby);

            // MaxPlayerCount is cast to byte; values above 255 wrap around.
            roomOptions.MaxPlayers = (byte)quest.MaxPlayerCount;

            // Timeout wattch dog for room leaving 
            roomOptions.PlayerTtl = 1000;
            
            // The upper bound is exclusive, so names run from 10000 to 99999; a clash with an
            // existing room triggers the retry in OnPhotonCreateRoomFailed.
            int roomName = UnityEngine.Random.Range(10000, 100000);
            
            NetworkLog(string.Format("create room with name : {0}  for quest ID : {1} ", roomName.ToString(), quest.quest_id));
            PhotonNetwork.CreateRoom(roomName.ToString(), roomOptions, sqlLobby);
        }
    }

    /// <summary>
    /// Opens the room and shows it in the lobby, and records the matching state through
    /// RoomExtension.
    /// </summary>
    public static void OpenRoomToMatchmaking()
    {
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.room.open = true;
            PhotonNetwork.room.visible = true;

            RoomExtension.SetIsInMatchmaking(PhotonNetwork.room, true);

            NetworkLog("Open room to matchmaking !");
        }
    }

    /// <summary>
    /// Only hides the room and clears the matching state; the room stays open, so JoinRoom with its
    /// name still works.
    /// </summary>
    public static void CloseRoomToMatchmaking()
    {
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.room.visible = false;

            RoomExtension.SetIsInMatchmaking(PhotonNetwork.room, false);

            NetworkLog("Close room to matchmaking !");
        }
    }

    public static void OpenRoom()
    {
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.room.open = true;
            NetworkLog("Open room");
        }
    }

    /// <summary>
    /// Closing also hides it from matchmaking, so neither random nor named joins can enter.
    /// </summary>
    public static void CloseRoom()
    {
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.room.open = false;
            CloseRoomToMatchmaking();
            NetworkLog("Close room");
        }
    }

    public static void CreateRandomRoomForType(Models.MasterData_Area.AreaTypes areaType)
    {
        NetworkLog("Try get random quest from type : " + areaType.ToString());
        List<Models.MasterData_Quest> targetQuests = new List<Models.MasterData_Quest>();
        
        // Quests are collected only for the Story type; any other type leaves the list empty and
        // leads to the no-quest error below.
        if(areaType == Models.MasterData_Area.AreaTypes.Story)
        {
            // NetworkAreaType 특별 처리...
            for (int i = 0; i < WebModelData.GetInstance.MasterData.Quests.Quests.Count; i++)
            {
                Models.MasterData_Quest quest = WebModelData.GetInstance.MasterData.Quests.Quests[i];

                // A quest qualifies when it is unlocked, open, within the user's level, allows
                // multiplayer (MultiOnly or Both) and has an area whose NetworkAreaType equals the
                // requested type.
                if (quest != null
                    && quest.IsUnlocked
                    && quest.IsOpen
                    && WebModelData.GetInstance.UserInfos.level >= quest.multi_min_rank
                    && (quest.MultiType == Models.MasterData_Quest.MultiTypes.MultiOnly || quest.MultiType == Models.MasterData_Quest.MultiTypes.Both))
                {
                    if(quest.Area != null && quest.Area.NetworkAreaType == areaType)
                    {
                        targetQuests.Add(quest);
                    }
                }
            }
        }

        if (targetQuests.Count > 0)
        {
            // The upper bound is exclusive, so with 4 candidates the index is 0 to 3 and every
            // candidate can be picked.
            int targetQuestIndex = UnityEngine.Random.Range(0, targetQuests.Count);
            Models.MasterData_Quest targetQuest = targetQuests[targetQuestIndex];

            if (targetQuest != null)
            {
                // Rooms made this way are always visible to matchmaking, so other players
                // searching the same area can fill them.
                CreateRoomForQuest(targetQuest, true);
            }
            else
            {
                MonoSingleton<NetworkManager>.GetInstance.FireErrorEvent(Localization.Get("ERROR_PHOTON_QUEST_INVALID"));
            }
        }
        else
        {
            MonoSingleton<NetworkManager>.GetInstance.FireErrorEvent(Localization.Get("ERROR_PHOTON_NO_RANDOM_QUEST_AVAILABLE"));
        }
    }

    public static void JoinRoom(string roomName)
    {
        if (!PhotonNetwork.inRoom)
        {
            NetworkLog("Join room named " + roomName);
            PhotonNetwork.JoinRoom(roomName);
        }
    }

    public static void LeaveRoom()
    {
        if (PhotonNetwork.inRoom)
        {
            NetworkLog("leave current room");
            PhotonNetwork.LeaveRoom();
        }
    }

    public static void LeaveRoomAndDisconnect()
    {
        // Leave comes first; each step is skipped on its own when not in a room or not connected.
        LeaveRoom();
        Disconnect();
    }
    #endregion

    #region Photon Callbacks Methods
    public void OnConnectedToMaster()
    {
        NetworkLog("OnConnectedToMaster");
    }

    public void OnConnectedToPhoton()
    {
        NetworkLog("OnConnectedToPhoton");
    }

    public void OnConnectionFail(DisconnectCause cause)
    {
        NetworkLog("OnConnect failed : " + cause.ToString());
        FireErrorEvent( Localization.Get(GetLocKeyForDisconnectCause(cause)) );
    }

    public void OnCreatedRoom()
    {
        // A successful creation ends any retry sequence.
        createRoomData_CurrentRetryCount = 0;
        NetworkLog("OnCreatedRoom");
    }

    public void OnCustomAuthenticationFailed(string debugMessage)
    {
        NetworkLog("OnCustomAuthenticationFailed : " + debugMessage);
    }

    public void OnCustomAuthenticationResponse(Dictionary<string, object> data)
    {
        NetworkLog("OnCustomAuthenticationResponse : " + data.ToString());
    }

    public void OnDisconnectedFromPhoton()
    {
        NetworkLog("OnDisconnectedFromPhoton");
    }

    public void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        NetworkLog("OnFailedToConnectToPhoton : " + cause.ToString());
        FireErrorEvent(Localization.Get(GetLocKeyForDisconnectCause(cause)));
    }

    public void OnJoinedLobby()
    {
        NetworkLog("OnJoinedLobby");
    }

    public void OnJoinedRoom()
    {
        NetworkLog("OnJoinedRoom");
        if (OnJoinedRoomAction != null)
        {
            OnJoinedRoomAction();
        }
    }

    public void OnLeftLobby()
    {
        NetworkLog("OnLeftLobby");
    }

    public void OnLeftRoom()
    {
        NetworkLog("OnLeftRoom");

        if (OnLeftRoomAction != null)
        {
            OnLeftRoomAction();
        }
    }

    public void OnLobbyStatisticsUpdate()
    {
        NetworkLog("OnLobbyStatisticsUpdate");
    }

    public void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        NetworkLog("OnMasterClientSwitched to : " + newMasterClient.name);

        if (OnMasterClientSwitchedAction != null)
        {
            OnMasterClientSwitchedAction(newMasterClient);
        }
    }

    public void OnOwnershipRequest(object[] viewAndPlayer)
    {
        NetworkLog("OnOwnershipRequest with : " + viewAndPlayer.ToString());
    }

    public void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        NetworkLogError("OnPhotonCreateRoomFailed", codeAndMsg);

        // Example: the first name clash sets the count to 1 and retries; after the fifth retry
        // also clashes, the count is 5, so the else branch resets it and reports the error.
        if ((short)codeAndMsg[0] == ErrorCode.GameIdAlreadyExists && createRoomData_CurrentRetryCount < CreateRoomMaxRetry)
        {
            ++createRoomData_CurrentRetryCount;
            CreateRoomForQuest(createRoomData_Quest, createRoomData_OpenMatchmaking);
        }
        else
        {
            // Any other error code, or too many retries, gives up and reports one localized error.
            createRoomData_CurrentRetryCount = 0;
            FireErrorEvent(Localization.Get("ERROR_PHOTON_FAILED_CREATE_ROOM"));
        }
    }

    public void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
    {
        NetworkLog("OnPhotonCustomRoomPropertiesChanged : " + propertiesThatChanged.ToString());
    }

    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        NetworkLog("OnPhotonInstantiate : " + info.photonView.name);
    }

    public void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        NetworkLog("OnPhotonJoinRoomFailed : " + codeAndMsg.ToString());
        FireErrorEvent(Localization.Get("ERROR_PHOTON_FAILED_JOIN_ROOM"));
    }

    public void OnPhotonMaxCccuReached()
    {
        NetworkLog("OnPhotonMaxCccuReached");
        FireErrorEvent(Localization.Get("ERROR_PHOTON_MAX_CCU"));
    }

    public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        NetworkLog("OnPhotonPlayerConnected : " + newPlayer.name);

        if (OnPhotonPlayerConnectedAction != null)
        {
            OnPhotonPlayerConnectedAction(newPlayer);
        }
    }

    public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        NetworkLog("OnPhotonPlayerDisconnected : " + otherPlayer.name);

        if (OnPhotonPlayerDisconnectedAction != null)
        {
            OnPhotonPlayerDisconnectedAction(otherPlayer);
        }
    }

    public void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
    {
        NetworkLog("OnPhotonPlayerPropertiesChanged : " + playerAndUpdatedProps.ToString());
    }

    /// <summary>
    /// Runs after a failed JoinOrCreateRandomRoom call; the quest fallback wins if both flags were
    /// set.
    /// </summary>
    public void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        NetworkLog("OnPhotonRandomJoinFailed : " + codeAndMsg.ToString());

        if (CreateRoomForQuestOnFailure)
        {
            CreateRoomForQuest(TargetQuest, true);
        }
        else if (CreateRoomForTypeOnFailure)
        {
            CreateRandomRoomForType(AreaType);
        }

        // Both flags are cleared whatever happened, so a later failed random join does not create
        // a room unless a join method sets them again.
        CreateRoomForQuestOnFailure = false;
        CreateRoomForTypeOnFailure = false;
    }

    public void OnReceivedRoomListUpdate()
    {
        NetworkLog("OnReceivedRoomListUpdate");
    }

    public void OnUpdatedFriendList()
    {
        NetworkLog("OnUpdatedFriendList");
    }

    public void OnWebRpcResponse(OperationResponse response)
    {
        NetworkLog("OnWebRpcResponse : " + response);
    }
    #endregion

    #region Generic calls
    /// <summary>
    /// Subscribers get localized text, not raw Photon codes.
    /// </summary>
    public void FireErrorEvent(string error)
    {
        if (OnErrorAction != null)
        {
            OnErrorAction(error);
        }
    }

    public static void NetworkLogError(string log, object[] codeAndMsg)
    {
        // Expects Photon's error layout: a short code at index 0 and a string message at index 1.
        Debug.LogError(string.Format("NETWORK : {0} : {1} - {2}", log, ((short)codeAndMsg[0]).ToString(), (string)codeAndMsg[1]));
    }

    public static void NetworkLog(string log)
    {
    }
    #endregion
	#region RPC Method

	/// <summary>
	/// These IDs travel over the network as ints, so every peer must use the same numbers for the
	/// same action.
	/// </summary>
	public enum GenericActionIDs
	{
        FROMMASTER_QuestDataReady = 10,
        FROMCLIENT_QuestDataReady = 11,
        FROMMASTER_StartQuest = 12,

        FROMMASTER_StartEnemyLoading = 20,

        BattleMapReady = 50,
        BattleMapStart = 51,

        BattleMapSwitchStart = 60,
		
        EndQuest_Win = 100,
        EndQuest_Lose = 101,

        Continue = 110,
	}

	public void SendRPCAction(GenericActionIDs actionID, PhotonTargets target)
	{
		// Only sends while connected and in a room; otherwise the action is dropped without
		// notice.
		if (IsConnected && PhotonNetwork.inRoom)
		{
			// The sender's actor ID is sent along so receivers can look up the PhotonPlayer it
			// came from.
			PhotonView.RPC("RPC_ReceiveAction",
				target,
				PhotonNetwork.player.ID,
				(int)actionID);

			// Flushing outgoing commands sends the RPC right away instead of waiting for the next
			// send tick.
			PhotonNetwork.SendOutgoingCommands();
		}
	}

	[PunRPC]
	public void RPC_ReceiveAction(int senderActorID, int actionID)
	{
		// search player by sender actor id received ... 
		PhotonPlayer from = null;
		// A linear search of the current player list; if the sender has already left, from stays
		// null and subscribers get null.
		for (int i = 0; i < PhotonNetwork.playerList.Length; i++)
		{
			if (PhotonNetwork.playerList[i].ID == senderActorID)
			{
				from = PhotonNetwork.playerList[i];
				break;
			}
		}

        if (OnReceiveRPCAction != null)
        {
            // The int is cast back to GenericActionIDs without a check, so unknown numbers reach
            // subscribers as undefined enum values.
            OnReceiveRPCAction(from, ((GenericActionIDs)actionID));
        }
	}

    public event Action<PhotonPlayer, GenericActionIDs> OnReceiveRPCAction;

    #endregion

}
