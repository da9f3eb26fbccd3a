/*
 * Each activation rebuilds one button for every lesson time of the lesson master that applies to
 * the current lesson. A tap asks for confirmation, then SetLesson_IE sends the slot, its character
 * and the chosen time. On success the reply handler reloads CurrentLesson from the server's lesson
 * data. If the lesson is then running, the coroutine closes two menus.
 */
using Models;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The lengths the lesson being set can take; a confirmed length starts the lesson on the server,
/// and the menu goes back to the slots.
/// </summary>
public class MainUI_TimeSelectionController : AUIMenuEventListener
{
	public APIGenericController APIController;
	public Button TimeEntryPrefab;

	public List<Button> entries = new List<Button>();

	private void Awake()
	{
		APIController.OnReceivedApiResult += OnLessonSet;
	}

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		entries.ForEach(x => Destroy(x.gameObject));
		entries.Clear();
		MasterDataContainer masterData = MonoSingleton<WebModelData>.GetInstance.MasterData;
		UserLesson lesson = SimpleSingleton<SubGameManager>.GetInstance.CurrentLesson;
		// A slot with user_ticket_id 0 takes the times of the Free-type lesson; any other slot
		// takes the times of its own master lesson.
		MasterData_Lesson masterLesson = lesson.user_ticket_id == 0 ? masterData.Lessons.Lessons.Find(x => x.lesson_type == MasterData_Lesson.LessonType.Free) : lesson.MasterLesson;
		foreach (MasterData_LessonTime time in masterData.LessonTimes.LessonTimes.FindAll(x => x.lesson_id == masterLesson.lesson_id))
		{
			Button entry = Instantiate(TimeEntryPrefab, transform, false);
			// The name is the lesson_time value followed by "s", so 60 becomes "60s".
			entry.name = time.lesson_time + "s";
			// Lesson and time are captured per button, so each confirmation starts the request for
			// its own time.
			entry.onClick.AddListener(() => DialogManager.OpenDialog_YESNO(Localization.Get("SubGame_Lesson_Confirm"), () => StartCoroutine(SetLesson_IE(lesson, time)), null));
			entries.Add(entry);
		}
	}

	private IEnumerator SetLesson_IE(UserLesson lesson, MasterData_LessonTime time)
	{
		Hashtable data = new Hashtable();
		data["id"] = lesson.id;
		data["user_character_id"] = lesson.user_character_id;
		data["lesson_time_id"] = time.lesson_time_id;
		yield return APIController.LaunchRequest("lesson/set", data, true);
		// This reads the lesson captured at activation, which is the same object the reply handler
		// reloads while it is still CurrentLesson.
		if (lesson.IsDuringLesson())
		{
			// Back past the choice of a character to the slots.
			MonoSingleton<UIMenuManager>.GetInstance.CloseCurrentMenu();
			MonoSingleton<UIMenuManager>.GetInstance.CloseCurrentMenu();
		}
	}

	private void OnLessonSet(ApiConstants.RequestErrors error, Hashtable data)
	{
		if (error == ApiConstants.RequestErrors.None)
		{
			// The handler updates the shared lesson in place, and SetLesson_IE relies on that when
			// it checks the state afterwards.
			SimpleSingleton<SubGameManager>.GetInstance.CurrentLesson.LoadData(data["lesson"] as Hashtable);
		}
	}
}
