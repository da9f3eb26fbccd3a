using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The quest menu's first page: the kinds of quests.
/// </summary>
public class MainUI_QuestCategoryController : AUIMenuEventListener
{
	public Transform MainQuestButton;

	private void Awake()
	{
		MainQuestButton.GetComponent<Button>().onClick.AddListener(() => MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.Quest_Selection));
	}
}
