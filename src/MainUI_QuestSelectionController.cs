using Models;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The open main quests, each an entry that shows whether it is cleared; a locked quest cannot be
/// tapped, a tap on another selects it and asks how to play it.
/// </summary>
public class MainUI_QuestSelectionController : AUIMenuEventListener
{
	public UIQuestEntry QuestEntryPrefab;

	public List<UIQuestEntry> CurrentQuests = new List<UIQuestEntry>();

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		CurrentQuests.ForEach(x => Destroy(x.gameObject));
		CurrentQuests.Clear();
		foreach (MasterData_Quest quest in MonoSingleton<WebModelData>.GetInstance.MasterData.Quests.Quests.FindAll(x => x.IsOpen))
		{
			UIQuestEntry entry = Instantiate(QuestEntryPrefab, transform, false);
			entry.name = quest.name;
			entry.Initialize(quest);
			Button button = entry.GetComponent<Button>();
			button.interactable = quest.IsUnlocked;
			button.onClick.AddListener(() => OnTap_Quest(quest));
			CurrentQuests.Add(entry);
		}
	}

	private void OnTap_Quest(MasterData_Quest quest)
	{
		CurrentQuestModel questModel = MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel;
		questModel.Clear();
		questModel.SelectedQuest = quest;
		MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.Quest_Confirmation);
	}
}
