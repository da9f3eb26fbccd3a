using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The window where the user picks a new name; the server checks and keeps it. Only a window
/// opened as cancelable can be closed without a change.
/// </summary>
public class MainUI_UserNameChangeController : AUIMenuEventListener
{
	private static Action onSuccess;
	private static bool isCancelable;

	public APIGenericController APIController;
	public InputField NameInput;
	public Button OKButton;
	public Button CloseButton;

	private bool isChanged;

	/// <summary>
	/// Ends once the window is shown; onSuccess runs after the name is changed and the window closed.
	/// </summary>
	public static Coroutine OpenNameChangeWindow(Action onSuccess, bool isCancelable)
	{
		MainUI_UserNameChangeController.onSuccess = onSuccess;
		MainUI_UserNameChangeController.isCancelable = isCancelable;
		return MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.UserNameChange);
	}

	private void Awake()
	{
		OKButton.onClick.AddListener(() => StartCoroutine(ChangeName_IE()));
		CloseButton.onClick.AddListener(() => MonoSingleton<UIMenuManager>.GetInstance.CloseCurrentMenu());
		APIController.OnReceivedApiResult += OnNameChanged;
	}

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		CloseButton.gameObject.SetActive(isCancelable);
		NameInput.text = MonoSingleton<WebModelData>.GetInstance.UserInfos.nickname;
	}

	private IEnumerator ChangeName_IE()
	{
		isChanged = false;
		Hashtable data = new Hashtable();
		data["nickname"] = NameInput.text;
		yield return APIController.LaunchRequest("user/name_change", data, true);
		if (isChanged)
		{
			Action done = onSuccess;
			MonoSingleton<UIMenuManager>.GetInstance.CloseCurrentMenu();
			if (done != null)
			{
				done();
			}
		}
	}

	private void OnNameChanged(ApiConstants.RequestErrors error, Hashtable data)
	{
		if (error == ApiConstants.RequestErrors.None)
		{
			MonoSingleton<WebModelData>.GetInstance.UserInfos.nickname = (string)data["nickname"];
			isChanged = true;
		}
	}
}
