using Models;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chooses the character who takes the lesson being set; one in another lesson cannot be chosen.
/// The next button goes on to the choice of a time once a character is chosen.
/// </summary>
public class MainUI_CharacterSelectionController : AUIMenuEventListener
{
	public SubGame_CharacterSelectionEntry EntryPrefab;
	public SubGame_CommonAreaController CommonArea;

	public List<SubGame_CharacterSelectionEntry> entries = new List<SubGame_CharacterSelectionEntry>();

	private void Awake()
	{
		CommonArea.buttonArea.nextButton.onClick.AddListener(OnTap_Next);
		foreach (UserCharacter character in MonoSingleton<WebModelData>.GetInstance.UserInfos.character)
		{
			SubGame_CharacterSelectionEntry entry = Instantiate(EntryPrefab, transform, false);
			entry.gameObject.AddMissingComponent<Button>().onClick.AddListener(() => OnTap_Character(character));
			entries.Add(entry);
		}
	}

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		List<UserCharacter> characters = MonoSingleton<WebModelData>.GetInstance.UserInfos.character;
		for (int i = 0; i < entries.Count; i++)
		{
			entries[i].Initialize(characters[i]);
		}
	}

	private void OnTap_Character(UserCharacter character)
	{
		UserLesson lesson = SimpleSingleton<SubGameManager>.GetInstance.CurrentLesson;
		if (MonoSingleton<WebModelData>.GetInstance.UserInfos.lesson.Exists(x => x != lesson && !x.IsEmptyLesson() && x.user_character_id == character.id))
		{
			return;
		}
		lesson.user_character_id = character.id;
		entries.ForEach(x => x.Refresh());
	}

	private void OnTap_Next()
	{
		if (SimpleSingleton<SubGameManager>.GetInstance.CurrentLesson.user_character_id > 0)
		{
			MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.SubGame_TimeSelection);
		}
	}
}
