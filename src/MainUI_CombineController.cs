using Models;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The card menu's combine and evolution: the first card or gadget tapped is the base, the next ones of
/// its kind are its materials. The server combines the materials into the base, or evolves the base
/// with them, as the master tables give it; the combine and evolution animation then plays the result.
/// </summary>
public class MainUI_CombineController : AUIMenuEventListener
{
	/// <summary>
	/// How well a combine went, from the plain result up to the best bonus.
	/// </summary>
	public enum CombineSuccessTypes
	{
		Normal,
		BonusLv1,
		BonusLv2
	}

	public APIGenericController APIController;
	public Transform CardHolder;
	public Transform GadgetHolder;
	public Button CardSortButton;
	public Button GadgetSortButton;
	public Button CombineButton;
	public Button EvolveButton;

	public IUserObject BaseObject { get; private set; }
	public List<IUserObject> Materials = new List<IUserObject>();

	private List<UICardEntry> shownCards = new List<UICardEntry>();
	private List<UIGadgetEntry> shownGadgets = new List<UIGadgetEntry>();
	private readonly CardInventorySortCache cardSortCache = new CardInventorySortCache();
	private ApiConstants.RequestErrors lastError;
	private Hashtable lastResult;

	private void Awake()
	{
		APIController.OnReceivedApiResult += (error, data) => {
			lastError = error;
			lastResult = data;
		};
		CombineButton.onClick.AddListener(() => StartCoroutine(Send_IE("combine")));
		EvolveButton.onClick.AddListener(() => StartCoroutine(Send_IE("evolution")));
		CardSortButton.onClick.AddListener(() => MonoSingleton<DialogManager>.GetInstance.InventorySortController.OpenForCards(cardSortCache, ShowEntries));
		GadgetSortButton.onClick.AddListener(() => MonoSingleton<DialogManager>.GetInstance.InventorySortController.OpenForGadgets(ShowEntries));
	}

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		BaseObject = null;
		Materials.Clear();
		ShowEntries();
	}

	/// <summary>
	/// Both lists show the shared entries, filtered and sorted, a tap picking the base or a material.
	/// </summary>
	private void ShowEntries()
	{
		shownCards = MainUI_CardEntryContainer.GetInstance.ShowEntries(shownCards, CardHolder);
		shownCards.ForEach(x => PickOnTap(x.Button, x.Card));
		shownGadgets = MainUI_GadgetEntryContainer.GetInstance.ShowEntries(shownGadgets, GadgetHolder);
		shownGadgets.ForEach(x => {
			x.SetInteractive(true);
			PickOnTap(x.Button, x.Gadget);
		});
	}

	private void PickOnTap(Button button, IUserObject userObject)
	{
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(() => {
			if (BaseObject == null)
			{
				BaseObject = userObject;
			}
			else if (userObject.GetType() == BaseObject.GetType() && userObject != BaseObject && !Materials.Remove(userObject))
			{
				Materials.Add(userObject);
			}
		});
	}

	private IEnumerator Send_IE(string action)
	{
		UserCard card = BaseObject as UserCard;
		UserGadget gadget = BaseObject as UserGadget;
		if (BaseObject == null)
		{
			yield break;
		}
		string kind = card != null ? "card" : "gadget";
		IUserObject before = card != null ? (IUserObject)new UserCard { id = card.id, card_id = card.card_id, level = card.level, luck = card.luck } : new UserGadget { id = gadget.id, gadget_id = gadget.gadget_id, level = gadget.level };
		Hashtable data = new Hashtable();
		data["user_" + kind + "_id"] = BaseObject.id;
		data["material_user_" + kind + "_ids"] = Materials.ConvertAll(x => x.id);
		yield return APIController.LaunchRequest(kind + "/" + action, data, true);
		if (lastError != ApiConstants.RequestErrors.None)
		{
			yield break;
		}
		UserInfos userInfos = MonoSingleton<WebModelData>.GetInstance.UserInfos;
		((WebModelBase)BaseObject).LoadData(lastResult[kind] as Hashtable);
		foreach (IUserObject material in Materials)
		{
			if (card != null)
			{
				userInfos.card.Remove((UserCard)material);
				MainUI_CardEntryContainer.RemoveUserCard((UserCard)material);
			}
			else
			{
				userInfos.gadget.Remove((UserGadget)material);
				MainUI_GadgetEntryContainer.RemoveUserGadget((UserGadget)material);
			}
		}
		foreach (Hashtable row in (lastResult["stone"] as ArrayList) ?? new ArrayList())
		{
			userInfos.stone.Find(x => x.id == Convert.ToInt32(row["id"])).LoadData(row);
		}
		if (card != null)
		{
			MainUI_CardEntryContainer.RefreshCardEntryForUserCard(card);
		}
		else
		{
			MainUI_GadgetEntryContainer.RefreshGadgetEntryForUserGadget(gadget);
		}
		if (action == "combine")
		{
			bool gotMaxLuck = card != null && card.IsLuckMax && !((UserCard)before).IsLuckMax;
			MainUI_CombineEvolAnimationController.OpenCombine((CombineSuccessTypes)Convert.ToInt32(lastResult["success_type"]), BaseObject, gotMaxLuck);
		}
		else
		{
			MainUI_CombineEvolAnimationController.OpenEvolution(before, BaseObject);
		}
	}
}
