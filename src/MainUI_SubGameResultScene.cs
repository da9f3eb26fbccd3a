using Models;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The result of a finished lesson: the server frees the slot and gives the character its
/// experience; the result then plays, and the confirm button closes it.
/// </summary>
public class MainUI_SubGameResultScene : AUIMenuEventListener
{
	public APIGenericController APIController;
	public Text ResultText;
	public Button ConfirmButton;
	public float AnimationTime = 1f;

	public bool IsInAnimation { get; private set; }

	private void Awake()
	{
		ConfirmButton.onClick.AddListener(() => MonoSingleton<UIMenuManager>.GetInstance.CloseCurrentMenu());
		APIController.OnReceivedApiResult += OnFinishResult;
	}

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		ConfirmButton.gameObject.SetActive(false);
		StartCoroutine(Result_IE());
	}

	private IEnumerator Result_IE()
	{
		Hashtable data = new Hashtable();
		data["id"] = SimpleSingleton<SubGameManager>.GetInstance.CurrentLesson.id;
		yield return APIController.LaunchRequest("lesson/finish", data, true);
		// The result plays once no loading icon covers the screen.
		while (MonoSingleton<DialogManager>.GetInstance.LoadingIconController.IsOpen)
		{
			yield return null;
		}
		IsInAnimation = true;
		yield return new WaitForSeconds(AnimationTime);
		IsInAnimation = false;
		ConfirmButton.gameObject.SetActive(true);
	}

	private void OnFinishResult(ApiConstants.RequestErrors error, Hashtable data)
	{
		if (error != ApiConstants.RequestErrors.None)
		{
			return;
		}
		Hashtable characterData = (Hashtable)data["character"];
		UserCharacter character = MonoSingleton<WebModelData>.GetInstance.UserInfos.character.Find(x => x.id == System.Convert.ToInt32(characterData["id"]));
		character.LoadData(characterData);
		SimpleSingleton<SubGameManager>.GetInstance.CurrentLesson.LoadData(data["lesson"] as Hashtable);
		ResultText.text = character.Character.name + " Lv " + character.level;
	}
}
