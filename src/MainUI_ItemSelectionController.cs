using System.Collections;
using UnityEngine.UI;

/// <summary>
/// What can be done about the running lesson; the skip button, once confirmed, ends it at once.
/// </summary>
public class MainUI_ItemSelectionController : AUIMenuEventListener
{
	public APIGenericController APIController;
	public Button SkipButton;

	private void Awake()
	{
		SkipButton.onClick.AddListener(() => DialogManager.OpenDialog_YESNO(Localization.Get("SubGame_Skip_Confirm"), Skip, null));
		APIController.OnReceivedApiResult += OnSkipResult;
	}

	private void Skip()
	{
		Hashtable data = new Hashtable();
		data["id"] = SimpleSingleton<SubGameManager>.GetInstance.CurrentLesson.id;
		APIController.LaunchRequest("lesson/skip", data, true);
	}

	private void OnSkipResult(ApiConstants.RequestErrors error, Hashtable data)
	{
		if (error == ApiConstants.RequestErrors.None)
		{
			SimpleSingleton<SubGameManager>.GetInstance.CurrentLesson.LoadData(data["lesson"] as Hashtable);
			DialogManager.OpenDialog_OK(Localization.Get("SubGame_Skip_Done"), null);
		}
	}
}
