using Models;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The lesson menu: a slot for each free lesson of the user. An empty slot goes on to the choice
/// of a character, a running lesson to the items that shorten it, a finished one to its result.
/// </summary>
public class MainUI_SubGameSlotSelectionController : AUIMenuEventListener
{
	[Serializable]
	public class SlotListView
	{
		public UISubGameSlotEntry EntryPrefab;
		public List<UISubGameSlotEntry> entries = new List<UISubGameSlotEntry>();
	}

	public SlotListView nomalSlotListView;
	public Button CharacterListButton;

	private void Awake()
	{
		CharacterListButton.onClick.AddListener(() => MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.CharacterStatus));
		foreach (UserLesson lesson in MonoSingleton<WebModelData>.GetInstance.UserInfos.lesson.FindAll(x => x.user_ticket_id == 0))
		{
			UISubGameSlotEntry entry = Instantiate(nomalSlotListView.EntryPrefab, transform, false);
			entry.Initialize(lesson);
			entry.GetComponent<Button>().onClick.AddListener(() => OnTap_Slot(entry.Model));
			nomalSlotListView.entries.Add(entry);
		}
	}

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		nomalSlotListView.entries.ForEach(x => x.Refresh());
	}

	private void OnTap_Slot(UserLesson lesson)
	{
		SimpleSingleton<SubGameManager>.GetInstance.CurrentLesson = lesson;
		UIMenuDefinitions.Menu menu = UIMenuDefinitions.Menu.SubGame_ItemSelection;
		if (lesson.IsEmptyLesson())
		{
			menu = UIMenuDefinitions.Menu.SubGame_CharacterSelection;
		}
		else if (lesson.IsFinishLesson())
		{
			menu = UIMenuDefinitions.Menu.SubGame_Result;
		}
		MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(menu);
	}
}
