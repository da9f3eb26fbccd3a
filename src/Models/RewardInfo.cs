/*
 * Describes one reward as an object type code, an object id and a count. It also turns any
 * IRewardInfo into a display name by looking up the master data table that matches its type.
 */
using System;
using UnityEngine;

namespace Models
{
	[Serializable]
	public class RewardInfo : WebModelBase, IRewardInfo
	{
		public RewardInfo()
		{
		}

		public int object_type {get;set;}
		public int object_id {get;set;}
		public int num {get;set;}

		/// <summary>
		/// IRewardInfoへの準拠
		/// </summary>
		public ApiConstants.ObjectTypes ObjectType
		{
			get
			{
				// The raw code is cast without a check, so an unknown code yields an enum value
				// that no named case handles.
				return (ApiConstants.ObjectTypes) object_type;
			}
		}

		public static string GetRewardName(IRewardInfo rewardInfo)
		{
			// Cards, items, stones, tickets and gadgets are named from master data; any other
			// type, or an id with no master row, gives an empty string.
			switch(rewardInfo.ObjectType)
			{
			case ApiConstants.ObjectTypes.Card:
				{
					var card = MonoSingleton<WebModelData>.GetInstance.MasterData.Cards.GetCardForCardId(rewardInfo.object_id);

					if (card == null)
						return string.Empty;
					
					// A card shows as rarity id, name and alias: rarity_id 4, name A and alias B
					// give "★4 A 【B】".
					return string.Format("★{0} {1} 【{2}】", card.rarity_id, card.card_name, card.card_alias);
				}
			case ApiConstants.ObjectTypes.Item:
				{
					var item = MonoSingleton<WebModelData>.GetInstance.MasterData.Items.GetItemForItemID(rewardInfo.object_id);

					return (item == null) ? string.Empty : item.name;
				}

			case ApiConstants.ObjectTypes.Stone:
				{
					var stone = MonoSingleton<WebModelData>.GetInstance.MasterData.Stones.GetStoneForStoneID(rewardInfo.object_id);

					return (stone == null) ? string.Empty : stone.name;
				}

			case ApiConstants.ObjectTypes.Ticket:
				{
					var ticket = MonoSingleton<WebModelData>.GetInstance.MasterData.Tickets.GetMasterData_Ticket(rewardInfo.object_id);

					return (ticket == null ) ? string.Empty : ticket.ticket_name;
				}
				
			case ApiConstants.ObjectTypes.Gadget:
				{
					var gadget = MonoSingleton<WebModelData>.GetInstance.MasterData.Gadgets.GetGadgetForGadgetId(rewardInfo.object_id);

					return (gadget == null) ? string.Empty : gadget.gadget_name;
				}
			}

			return string.Empty;
		}
	}
}
