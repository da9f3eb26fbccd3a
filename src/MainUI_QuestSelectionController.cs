using Models;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The main quests the user may play; a tap selects the quest and asks how to play it.
/// </summary>
public class MainUI_QuestSelectionController : AUIMenuEventListener
{
	public Button QuestEntryPrefab;

	public List<Button> CurrentQuests = new List<Button>();

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		CurrentQuests.ForEach(x => Destroy(x.gameObject));
		CurrentQuests.Clear();
		foreach (MasterData_Quest quest in MonoSingleton<WebModelData>.GetInstance.MasterData.Quests.Quests.FindAll(x => x.IsOpen && x.IsUnlocked))
		{
			Button entry = Instantiate(QuestEntryPrefab, transform, false);
			entry.name = quest.name;
			entry.onClick.AddListener(() => OnTap_Quest(quest));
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
