/*
 * Holds one item stack and exposes its numeric id cast straight to the item enum, with no range
 * check.
 */
using UnityEngine;

namespace Models
{
	public class UserItemInfo : WebModelBase
	{
		public int id { get; set; }
		public int num { get; set; }
		public int total { get; set; }

		public MasterData_Item.Items ItemID
		{
			get
			{
				return (MasterData_Item.Items)id;
			}
		}
	}
}
