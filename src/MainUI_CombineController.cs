using Models;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The card menu's combine and evolution: the first card tapped is the base, the next ones are its
/// materials. The server combines the materials into the base, or evolves the base with them, as the
/// master tables give it; the combine and evolution animation then plays the result.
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
	public Transform Holder;
	public Button CombineButton;
	public Button EvolveButton;

	public UserCard BaseCard { get; private set; }
	public List<UserCard> Materials = new List<UserCard>();

	private List<UICardEntry> shownEntries = new List<UICardEntry>();
	private ApiConstants.RequestErrors lastError;
	private Hashtable lastResult;

	private void Awake()
	{
		APIController.OnReceivedApiResult += (error, data) => {
			lastError = error;
			lastResult = data;
		};
		CombineButton.onClick.AddListener(() => StartCoroutine(Send_IE("card/combine")));
		EvolveButton.onClick.AddListener(() => StartCoroutine(Send_IE("card/evolution")));
	}

	public override void OnMenuActivate()
	{
		base.OnMenuActivate();
		BaseCard = null;
		Materials.Clear();
		shownEntries = MainUI_CardEntryContainer.GetInstance.ShowEntries(shownEntries, Holder);
		foreach (UICardEntry entry in shownEntries)
		{
			UserCard card = entry.Card;
			entry.Button.onClick.RemoveAllListeners();
			entry.Button.onClick.AddListener(() => OnTap_Card(card));
		}
	}

	private void OnTap_Card(UserCard card)
	{
		if (BaseCard == null)
		{
			BaseCard = card;
		}
		else if (card != BaseCard && !Materials.Remove(card))
		{
			Materials.Add(card);
		}
	}

	private IEnumerator Send_IE(string path)
	{
		if (BaseCard == null)
		{
			yield break;
		}
		UserCard before = new UserCard { id = BaseCard.id, card_id = BaseCard.card_id, level = BaseCard.level, luck = BaseCard.luck };
		Hashtable data = new Hashtable();
		data["user_card_id"] = BaseCard.id;
		data["material_user_card_ids"] = Materials.ConvertAll(x => x.id);
		yield return APIController.LaunchRequest(path, data, true);
		if (lastError != ApiConstants.RequestErrors.None)
		{
			yield break;
		}
		UserInfos userInfos = MonoSingleton<WebModelData>.GetInstance.UserInfos;
		BaseCard.LoadData(lastResult["card"] as Hashtable);
		foreach (UserCard material in Materials)
		{
			userInfos.card.Remove(material);
			MainUI_CardEntryContainer.RemoveUserCard(material);
		}
		foreach (Hashtable row in (lastResult["stone"] as ArrayList) ?? new ArrayList())
		{
			userInfos.stone.Find(x => x.id == Convert.ToInt32(row["id"])).LoadData(row);
		}
		MainUI_CardEntryContainer.RefreshCardEntryForUserCard(BaseCard);
		if (path == "card/combine")
		{
			MainUI_CombineEvolAnimationController.OpenCombine((CombineSuccessTypes)Convert.ToInt32(lastResult["success_type"]), BaseCard, BaseCard.IsLuckMax && !before.IsLuckMax);
		}
		else
		{
			MainUI_CombineEvolAnimationController.OpenEvolution(before, BaseCard);
		}
	}
}
