using System.Collections;
using System.Collections.Generic;
using Models;
using UnityEngine;

/// <summary>
/// The battle scene's own start and end. At the start the quest's decks come in (a resumed quest's
/// units with their saved state), the battle tutorials are offered their start, and once the world
/// is ready the battle goes through Start to Battle. At the win or loss the save is cleared, the
/// result goes to the server and the game goes back to the main scene.
/// </summary>
public class BattleSceneController : SimpleSingleton<BattleSceneController>
{
	public const string MainSceneName = "MainScene";

	/// <summary>
	/// How long a lost battle waits for the player to continue it before it ends.
	/// </summary>
	public float ContinueSeconds = 10f;

	/// <summary>
	/// Set once the battle is won, or lost and not continued in time: the quest is ending.
	/// </summary>
	public bool IsEnding { get; private set; }

	private IEnumerator Start()
	{
		SimpleSingleton<BattlePhaseManager>.GetInstance.OnChangePhase += OnChangePhase;
		SpawnDecks();
		foreach (ABattleTutorialController tutorial in FindObjectsOfType<ABattleTutorialController>())
		{
			tutorial.TryStartProcess();
		}
		while (!MonoSingleton<WorldManager>.GetInstance.IsReady)
		{
			yield return null;
		}
		SimpleSingleton<BattlePhaseManager>.GetInstance.ChangePhase(BattlePhaseManager.States.Start);
		yield return SimpleSingleton<BattleNetworkManager>.GetInstance.WaitForMapStart_IE();
		SimpleSingleton<BattlePhaseManager>.GetInstance.ChangePhase(BattlePhaseManager.States.Battle);
	}

	/// <summary>
	/// The quest's deck on the first spawn point, each support's on the next; in a room, the deck of
	/// each of its players.
	/// </summary>
	private void SpawnDecks()
	{
		CurrentQuestModel quest = MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel;
		PlayerManager players = SimpleSingleton<PlayerManager>.GetInstance;
		if (BattleNetworkManager.IsInRoom)
		{
			SimpleSingleton<BattleNetworkManager>.GetInstance.SpawnRoomDecks();
			return;
		}
		players.SpawnDeck(Fighters(quest.CurrentDeck.PlayerOwner), 0, true).SetOwnerModel(quest.CurrentDeck.PlayerOwner);
		foreach (PlayerInfoModel support in quest.SelectedSupports)
		{
			players.SpawnDeck(Fighters(support), players.PlayerDecks.Count, false).SetOwnerModel(support);
		}
		if (quest.Data.ShouldExecuteInGameLoad)
		{
			SimpleSingleton<SaveManager>.GetInstance.DoInGameLoadProcess();
		}
	}

	/// <summary>
	/// The owner's characters with their gadgets and skills.
	/// </summary>
	public static List<BattleCharacterModel> Fighters(PlayerInfoModel owner)
	{
		return owner.characters.ConvertAll(x => (BattleCharacterModel)new PlayerCharacterModel(x));
	}

	private void OnChangePhase(BattlePhaseManager.States phase)
	{
		if (phase == BattlePhaseManager.States.Win || phase == BattlePhaseManager.States.Lose)
		{
			StartCoroutine(EndQuest_IE(phase == BattlePhaseManager.States.Win));
		}
	}

	/// <summary>
	/// Once a won battle's drops are picked up, or a lost one was not continued in time, a quest
	/// started on the server (a test battle of the debug map test was not) sends its result with the
	/// sub-missions cleared, and takes back the user's quest progress; a won tutorial battle ends its
	/// tutorial step.
	/// </summary>
	private IEnumerator EndQuest_IE(bool isWin)
	{
		while (isWin && FindObjectOfType<BattleDropObject>() != null)
		{
			yield return null;
		}
		for (float waited = 0f; !isWin && waited < ContinueSeconds; waited += Time.deltaTime)
		{
			yield return null;
			if (SimpleSingleton<BattlePhaseManager>.GetInstance.CurrentState != BattlePhaseManager.States.Lose)
			{
				yield break;
			}
		}
		IsEnding = true;
		SimpleSingleton<SaveManager>.GetInstance.ClearSave();
		string questUUID = MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.Data.QuestUUID;
		bool isSent = string.IsNullOrEmpty(questUUID);
		if (!isSent)
		{
			ArrayList subMissions = new ArrayList();
			foreach (ASubMission subMission in SimpleSingleton<BattleSubMissionManager>.GetInstance.subMissions)
			{
				if (subMission.IsSuccess())
				{
					subMissions.Add(subMission.SubMissionData.sub_mission_id);
				}
			}
			Hashtable data = new Hashtable();
			data["quest_uuid"] = questUUID;
			data["win"] = isWin;
			data["sub_missions"] = subMissions;
			ApiManager apiManager = MonoSingleton<ApiManager>.GetInstance;
			yield return apiManager.SendRequest(apiManager.CreateRequest("quest/end", data), (error, reply) => {
				if (error == ApiConstants.RequestErrors.None)
				{
					MonoSingleton<WebModelData>.GetInstance.UserInfos.LoadData(reply);
					isSent = true;
				}
			});
		}
		if (!isSent)
		{
			yield break;
		}
		if (isWin && SimpleSingleton<TutorialManager>.GetInstance.IsBattle())
		{
			yield return SimpleSingleton<TutorialManager>.GetInstance.SetCurrentStepFinished();
		}
		WorldManager.LoadLevel(MainSceneName);
	}
}
