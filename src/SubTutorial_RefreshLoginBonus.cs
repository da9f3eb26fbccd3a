/*
 * Marks the RefreshLoginBonus step finished and, if the tutorial manager then reports everything
 * finished, requests user/bonus through APIController. The result arrives in OnReceivedApiResult,
 * subscribed while the component is enabled, which on success stores new login and present data,
 * opens the login bonus dialog when needed, and refreshes the home information icon.
 */
using Models;
using System;
using System.Collections;
using UnityEngine;

public class SubTutorial_RefreshLoginBonus : ATutorialController
{
	public APIGenericController APIController;

	private void OnEnable()
	{
		// The handler is attached only while enabled, and it reacts to every result from this
		// controller, not only the bonus request.
		APIController.OnReceivedApiResult += OnReceivedApiResult;
	}

	private void OnDisable()
	{
		APIController.OnReceivedApiResult -= OnReceivedApiResult;
	}

	protected override bool ShouldStartTutorial()
	{
		return SimpleSingleton<TutorialManager>.GetInstance.CurrentStep == TutorialManager.TutorialSteps.RefreshLoginBonus;
	}

	protected override IEnumerator DoTutorial_IE()
	{
		yield return SimpleSingleton<TutorialManager>.GetInstance.SetCurrentStepFinished();
		if (SimpleSingleton<TutorialManager>.GetInstance.IsFinished)
		{
			yield return APIController.LaunchRequest("user/bonus", null, true);
		}
	}

	/// <summary>
	/// Results with any error code other than None are ignored.
	/// </summary>
	private void OnReceivedApiResult(ApiConstants.RequestErrors errorCode, Hashtable data)
	{
		if (errorCode == ApiConstants.RequestErrors.None)
		{
			if (data.ContainsKey("login"))
			{
				UserLoginInfos userLoginInfos = new UserLoginInfos();
				Hashtable loginTable = data["login"] as Hashtable;
				userLoginInfos.LoadData(loginTable);
				MonoSingleton<WebModelData>.GetInstance.UserInfos.login = userLoginInfos;
				// The login bonus dialog opens only when the new login info asks for it, after
				// which SetReceivedLoginBonus(true) is called on the stored login info.
				if (MonoSingleton<WebModelData>.GetInstance.UserInfos.login.HaveToViewLoginBonusWindow)
				{
					DialogManager.OpenDialog_LoginBonus();
					MonoSingleton<WebModelData>.GetInstance.UserInfos.login.SetReceivedLoginBonus(true);
				}
			}
			if (data.ContainsKey("present"))
			{
				Hashtable presentTable = data["present"] as Hashtable;
				// A present value that is not a Hashtable leaves the stored presents unchanged.
				if (presentTable != null)
				{
					UserPresentContainer userPresentContainer = new UserPresentContainer();
					userPresentContainer.LoadData(presentTable);
					MonoSingleton<WebModelData>.GetInstance.UserInfos.present = userPresentContainer;
				}
			}
			MainUI_HomeInfomationIcon infomationIcon = UnityEngine.Object.FindObjectOfType<MainUI_HomeInfomationIcon>();
			if (infomationIcon != null)
			{
				infomationIcon.RefreshIcon();
			}
		}
	}
}
