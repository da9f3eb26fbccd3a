using Models;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the selected quest's mission and its three sub-missions and asks how to play it; playing
/// alone goes on to the choice of a support; playing with others, where the quest allows it at the
/// user's rank, matches a room for the quest or for a quest of its area.
/// </summary>
public class MainUI_QuestConfirmationController : AUIMenuEventListener
{
	public Button SoloButton;
	public Button MultiButton;
	public Button MultiAreaButton;
	public UIQuestMissionEntry MissionEntry;
	public UIQuestSubMissionEntry SubMissionEntryPrefab;
	public Transform SubMissionHolder;

	public List<UIQuestSubMissionEntry> SubMissionEntries = new List<UIQuestSubMissionEntry>();

	private void Awake()
	{
		SoloButton.onClick.AddListener(() => MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.Quest_SupportSelection));
		MultiButton.onClick.AddListener(() => SimpleSingleton<BattleQuestStarter>.GetInstance.LaunchMultiQuest(false));
		MultiAreaButton.onClick.AddListener(() => SimpleSingleton<BattleQuestStarter>.GetInstance.LaunchMultiQuest(true));
		for (int i = 0; i < 3; i++)
		{
			SubMissionEntries.Add(Instantiate(SubMissionEntryPrefab, SubMissionHolder, false));
		}
	}

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		MasterData_Quest quest = MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedQuest;
		bool canPlayMulti = quest.MultiType != MasterData_Quest.MultiTypes.SoloOnly && MonoSingleton<WebModelData>.GetInstance.UserInfos.level >= quest.multi_min_rank;
		MultiButton.interactable = canPlayMulti;
		MultiAreaButton.interactable = canPlayMulti;
		MasterData_Quest_SubMissions subMissions = MonoSingleton<WebModelData>.GetInstance.MasterData.QuestSubMissions;
		MissionEntry.Initialize(quest.QuestMission);
		int[] subMissionIds = { quest.sub_mission_id_1, quest.sub_mission_id_2, quest.sub_mission_id_3 };
		for (int i = 0; i < subMissionIds.Length; i++)
		{
			SubMissionEntries[i].Initialize(subMissions.GetSubMissionForSubMissionID(subMissionIds[i]));
		}
	}
}
