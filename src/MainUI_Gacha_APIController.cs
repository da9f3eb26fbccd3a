using Models;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws a gacha on the game server; the cards and gadgets of the last draw are kept in NewCards and
/// NewGadgets and join the user's and the lists' cards and gadgets.
/// </summary>
public class MainUI_Gacha_APIController : APIGenericController
{
	public List<UserCard> NewCards { get; private set; }
	public List<UserGadget> NewGadgets { get; private set; }

	private void Awake()
	{
		NewCards = new List<UserCard>();
		NewGadgets = new List<UserGadget>();
		OnReceivedApiResult += OnGachaResult;
	}

	public Coroutine DoGachaAPI(MasterData_GachaPrice price)
	{
		NewCards.Clear();
		NewGadgets.Clear();
		Hashtable data = new Hashtable();
		data["gacha_id"] = price.gacha_id;
		data["draw_count"] = price.draw_count;
		return LaunchRequest("gacha/draw", data, true);
	}

	private void OnGachaResult(ApiConstants.RequestErrors error, Hashtable data)
	{
		if (error != ApiConstants.RequestErrors.None)
		{
			return;
		}
		UserInfos userInfos = MonoSingleton<WebModelData>.GetInstance.UserInfos;
		foreach (Hashtable row in (data["card"] as ArrayList) ?? new ArrayList())
		{
			UserCard card = new UserCard();
			card.LoadData(row);
			NewCards.Add(card);
			userInfos.card.Add(card);
			MainUI_CardEntryContainer.AddUserCard(card);
		}
		foreach (Hashtable row in (data["gadget"] as ArrayList) ?? new ArrayList())
		{
			UserGadget gadget = new UserGadget();
			gadget.LoadData(row);
			NewGadgets.Add(gadget);
			userInfos.gadget.Add(gadget);
			MainUI_GadgetEntryContainer.AddUserGadget(gadget);
		}
		foreach (Hashtable row in (data["item"] as ArrayList) ?? new ArrayList())
		{
			UserItemInfo item = userInfos.item.Find(x => x.id == System.Convert.ToInt32(row["id"]));
			if (item != null)
			{
				item.LoadData(row);
			}
		}
		// The server counts the tutorial's draw as the end of its step.
		SubTutorial_Gacha.SubTutorial_SetClear();
	}
}
