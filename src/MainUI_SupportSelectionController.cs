/*
 * Each activation throws away the previous entries and starts a request for the support list. The
 * reply reaches OnSupportsReceived through the APIController event, which refills the shared
 * CurrentSupports list and builds one button per row. A tap makes that support the quest's only
 * selected support and opens deck selection. IsProcessingRequest is true while the request
 * coroutine runs.
 */
using Models;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Asks the server for the players who may support the quest and lists them; a tap takes the
/// support along and goes on to the choice of a deck.
/// </summary>
public class MainUI_SupportSelectionController : AUIMenuEventListener
{
	public APIGenericController APIController;
	public ScrollRect ScrollRect;
	public Button SupportEntryPrefab;

	public List<Button> Supports = new List<Button>();

	public bool IsProcessingRequest { get; private set; }

	private void Awake()
	{
		// Subscribing in Awake registers the handler once for the object's life, so repeated
		// activations don't add it again.
		APIController.OnReceivedApiResult += OnSupportsReceived;
	}

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		// Entries from the last activation are destroyed first so the list never mixes old and new
		// supports.
		Supports.ForEach(x => Destroy(x.gameObject));
		Supports.Clear();
		StartCoroutine(RequestSupports_IE());
	}

	private IEnumerator RequestSupports_IE()
	{
		IsProcessingRequest = true;
		yield return APIController.LaunchRequest("quest/support_list", null);
		IsProcessingRequest = false;
	}

	private void OnSupportsReceived(ApiConstants.RequestErrors error, Hashtable data)
	{
		if (error != ApiConstants.RequestErrors.None)
		{
			return;
		}
		// The shared list is cleared before refilling, so it holds only the supports of the latest
		// successful reply.
		List<UserFriendModel> supports = MonoSingleton<WebModelData>.GetInstance.CurrentSupports;
		supports.Clear();
		foreach (Hashtable row in (ArrayList)data["supports"])
		{
			UserFriendModel support = new UserFriendModel();
			support.LoadData(row);
			supports.Add(support);
			Button entry = Instantiate(SupportEntryPrefab, ScrollRect.transform, false);
			entry.name = support.user.nickname;
			// Support is declared inside the loop, so each button's lambda keeps its own row's
			// model.
			entry.onClick.AddListener(() => OnTap_Support(support));
			Supports.Add(entry);
		}
	}

	private void OnTap_Support(UserFriendModel support)
	{
		List<PlayerInfoModel> selected = MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedSupports;
		// Clearing first keeps exactly one support selected.
		selected.Clear();
		selected.Add(PlayerInfoModel.GenerateFromFriendModel(support));
		MonoSingleton<UIMenuManager>.GetInstance.OpenMenu(UIMenuDefinitions.Menu.Quest_DeckSelection);
	}
}
