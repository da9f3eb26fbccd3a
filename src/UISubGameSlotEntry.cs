using Models;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One lesson slot: while a lesson is set it shows the time left, and a running lesson finishes
/// when its time is up.
/// </summary>
[RequireComponent(typeof(Button))]
public class UISubGameSlotEntry : UIEntry<UserLesson>
{
	public Transform ModelHolder;
	public GameObject RemainingTimeContainer;
	public Text RemainingTimeText;

	public override void OnInitialize(UserLesson model)
	{
		Update();
	}

	private void Update()
	{
		if (Model == null)
		{
			return;
		}
		if (Model.IsDuringLesson() && Model.RemainingTime <= 0)
		{
			Model.LessonFinish();
		}
		RemainingTimeContainer.SetActive(!Model.IsEmptyLesson());
		RemainingTimeText.text = Model.IsFinishLesson() ? Localization.Get("SubGame_LessonFinished") : TimeSpan.FromSeconds(Math.Max(0, Model.RemainingTime)).ToString();
	}
}
