using Models;
using System;
using System.Collections;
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
