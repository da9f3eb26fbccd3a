using Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the selected quest on the game server, then takes the player to the battle.
/// </summary>
public class BattleQuestStarter : SimpleSingleton<BattleQuestStarter>
{
	public const string BattleSceneName = "BattleScene";

	/// <summary>
	/// Whether the last launch got the server's go.
	/// </summary>
	public bool IsSuccess { get; private set; }

	/// <summary>
	/// Once the player is past the tutorial, a quest left saved is offered as the scene opens.
	/// </summary>
	private IEnumerator Start()
	{
		while (!MonoSingleton<WorldManager>.GetInstance.IsReady)
		{
			yield return null;
		}
		if (SimpleSingleton<TutorialManager>.GetInstance.IsFinished && SimpleSingleton<SaveManager>.GetInstance.HasValidSave())
		{
			DialogManager.OpenDialog_YESNO(Localization.Get("Dialog_Resume_Quest"), SimpleSingleton<SaveManager>.GetInstance.DoLoadProcess, null);
		}
	}

	public Coroutine LaunchBattleQuest(bool isMulti)
	{
		return this.StartCoroutine(this.LaunchBattleQuest_IE(isMulti));
	}

	/// <summary>
	/// Sends the quest, the deck and the supports.
	/// </summary>
	private IEnumerator LaunchBattleQuest_IE(bool isMulti)
	{
		this.IsSuccess = false;
		var questModel = MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel;
		var userInfos = MonoSingleton<WebModelData>.GetInstance.UserInfos;
		if (questModel.SelectedQuest == null || userInfos.CurrentDeck == null)
		{
			Debug.LogError("BattleQuestStarter: no quest or no deck selected");
			yield break;
		}

		var supports = new ArrayList();
		foreach (var support in questModel.SelectedSupports)
		{
			supports.Add(support.view_id);
		}
		var data = new Hashtable();
		data["quest_id"] = questModel.SelectedQuest.quest_id;
		data["deck_id"] = userInfos.CurrentDeck.deck_id;
		data["supports"] = supports;
		data["multi"] = isMulti;

		yield return this.Send_IE("quest/start", data);
		if (this.IsSuccess)
		{
			questModel.Data.ShouldExecuteInGameLoad = false;
			SimpleSingleton<SaveManager>.GetInstance.InvalidateSave();
		}
	}

	/// <summary>
	/// The quest confirmation's multiplayer choice: a room for the selected quest, or for a quest of
	/// its area. The master client waits for the room to fill or for the matchmaking's time, sends
	/// the quest's data and, once every player has it, the start; then each player starts the room's
	/// quest on the server and loads the battle scene, whose room messages wait until it is up.
	/// </summary>
	public Coroutine LaunchMultiQuest(bool byArea)
	{
		return this.StartCoroutine(this.LaunchMultiQuest_IE(byArea));
	}

	private IEnumerator LaunchMultiQuest_IE(bool byArea)
	{
		var questModel = MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel;
		var network = MonoSingleton<NetworkManager>.GetInstance;
		var heard = new List<KeyValuePair<int, NetworkManager.GenericActionIDs>>();
		bool isFailed = false;
		Action<string> onError = error => {
			isFailed = true;
			DialogManager.OpenDialog_OK(error, null, true);
		};
		Action<PhotonPlayer, NetworkManager.GenericActionIDs> onAction = (from, action) => heard.Add(new KeyValuePair<int, NetworkManager.GenericActionIDs>(from.ID, action));
		network.OnErrorAction += onError;
		network.OnReceiveRPCAction += onAction;
		DialogManager.OpenDialog_LoadingIcon();
		NetworkManager.Connect();
		while (!isFailed && !NetworkManager.IsConnectedToMasterServer)
		{
			yield return null;
		}
		if (!isFailed && byArea)
		{
			NetworkManager.JoinOrCreateRandomRoomForType(questModel.SelectedQuest.Area.NetworkAreaType);
		}
		else if (!isFailed)
		{
			NetworkManager.JoinOrCreateRandomRoomForQuest(questModel.SelectedQuest);
		}
		while (!isFailed && !PhotonNetwork.inRoom)
		{
			yield return null;
		}
		float matchmakingEnd = Time.time + NetworkManager.TimeOut_Matchmaking;
		if (!isFailed && NetworkManager.IsMasterClient)
		{
			while (PhotonNetwork.room.playerCount < PhotonNetwork.room.maxPlayers && Time.time < matchmakingEnd)
			{
				yield return null;
			}
			NetworkManager.CloseRoom();
			network.SendRPCAction(NetworkManager.GenericActionIDs.FROMMASTER_QuestDataReady, PhotonTargets.Others);
			while (PhotonNetwork.inRoom && PhotonNetwork.playerList.Any(x => x.ID != PhotonNetwork.player.ID && !heard.Contains(new KeyValuePair<int, NetworkManager.GenericActionIDs>(x.ID, NetworkManager.GenericActionIDs.FROMCLIENT_QuestDataReady))))
			{
				yield return null;
			}
			network.SendRPCAction(NetworkManager.GenericActionIDs.FROMMASTER_StartQuest, PhotonTargets.Others);
		}
		else if (!isFailed)
		{
			while (PhotonNetwork.inRoom && !heard.Exists(x => x.Value == NetworkManager.GenericActionIDs.FROMMASTER_QuestDataReady))
			{
				yield return null;
			}
			network.SendRPCAction(NetworkManager.GenericActionIDs.FROMCLIENT_QuestDataReady, PhotonTargets.MasterClient);
			while (PhotonNetwork.inRoom && !heard.Exists(x => x.Value == NetworkManager.GenericActionIDs.FROMMASTER_StartQuest))
			{
				yield return null;
			}
		}
		network.OnErrorAction -= onError;
		network.OnReceiveRPCAction -= onAction;
		DialogManager.CloseDialog_LoadingIcon();
		if (!isFailed && PhotonNetwork.inRoom)
		{
			// The room's messages from here on are the battle scene's.
			PhotonNetwork.isMessageQueueRunning = false;
			questModel.SelectedQuest = MonoSingleton<WebModelData>.GetInstance.MasterData.Quests.GetQuestForID(Convert.ToInt32(PhotonNetwork.room.customProperties["quest_id"]));
			yield return this.LaunchBattleQuest(true);
		}
		if (!isFailed && this.IsSuccess && PhotonNetwork.inRoom)
		{
			this.GoToBattleScene();
		}
		else
		{
			PhotonNetwork.isMessageQueueRunning = true;
			NetworkManager.LeaveRoom();
		}
	}

	public Coroutine LaunchBattleFromSave()
	{
		return this.StartCoroutine(this.LaunchBattleFromSave_IE());
	}

	/// <summary>
	/// Resumes the saved play of the selected quest: the server must still know its quest id.
	/// </summary>
	private IEnumerator LaunchBattleFromSave_IE()
	{
		this.IsSuccess = false;
		var data = new Hashtable();
		data["quest_uuid"] = SimpleSingleton<SaveManager>.GetInstance.GetSavedQuestUUID();
		yield return this.Send_IE("quest/resume", data);
	}

	/// <summary>
	/// On the server's go the quest model gets the server's quest id and the deck with its owner's profile.
	/// </summary>
	private IEnumerator Send_IE(string path, Hashtable data)
	{
		var questModel = MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel;
		DialogManager.OpenDialog_LoadingIcon();
		var apiManager = MonoSingleton<ApiManager>.GetInstance;
		yield return apiManager.SendRequest(apiManager.CreateRequest(path, data), (error, reply) => {
			if (error == ApiConstants.RequestErrors.None)
			{
				questModel.Data.QuestUUID = Convert.ToString(reply["quest_uuid"]);
				questModel.CurrentDeck = new CurrentQuestModel.QuestDeck { PlayerOwner = PlayerInfoModel.GenerateMyModel() };
				this.IsSuccess = true;
			}
		});
		DialogManager.CloseDialog_LoadingIcon();
	}

	public void GoToBattleScene()
	{
		WorldManager.LoadLevel(BattleSceneName);
	}
}
