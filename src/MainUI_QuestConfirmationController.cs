using Models;
using UnityEngine.UI;

/// <summary>
/// Asks how to play the selected quest: playing alone goes on to the choice of a support; playing
/// with others, where the quest allows it at the user's rank, matches a room for the quest or for
/// a quest of its area.
/// </summary>
public class MainUI_QuestConfirmationController : AUIMenuEventListener
{
	public Button SoloButton;
	public Button MultiButton;
	public Button MultiAreaButton;

	private void Awake()
	{
		SoloButton.onClick.AddListener(() => MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.Quest_SupportSelection));
		MultiButton.onClick.AddListener(() => SimpleSingleton<BattleQuestStarter>.GetInstance.LaunchMultiQuest(false));
		MultiAreaButton.onClick.AddListener(() => SimpleSingleton<BattleQuestStarter>.GetInstance.LaunchMultiQuest(true));
	}

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		MasterData_Quest quest = MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedQuest;
		bool canPlayMulti = quest.MultiType != MasterData_Quest.MultiTypes.SoloOnly && MonoSingleton<WebModelData>.GetInstance.UserInfos.level >= quest.multi_min_rank;
		MultiButton.interactable = canPlayMulti;
		MultiAreaButton.interactable = canPlayMulti;
	}
}
