using System;
using System.Collections.Generic;
using Models;
using UnityEngine;

/// <summary>
/// Art that many menus share: the icon of each item type.
/// </summary>
public class CommonRessourceHolder : SimpleSingleton<CommonRessourceHolder>
{
	[Serializable]
	public class ItemIcon
	{
		public MasterData_Item.Items ItemType;
		public Sprite Icon;
	}

	public List<ItemIcon> ItemIcons = new List<ItemIcon>();

	/// <summary>
	/// Null for a type that has no icon.
	/// </summary>
	public Sprite GetIconForItemType(MasterData_Item.Items itemType)
	{
		ItemIcon found = ItemIcons.Find(x => x.ItemType == itemType);
		return found == null ? null : found.Icon;
	}
}
