/*
 * Holds a user's stone count and resolves its master record by id on first access. A found record
 * is cached; a null result is looked up again on the next access.
 */
using UnityEngine;

namespace Models
{
	public class UserStone : WebModelBase
	{
		MasterData_Stone _stone = null;

		public int id { get; set; }
		public int num { get; set; }

		public MasterData_Stone Stone
		{
			get
			{
				if (_stone == null)
				{
					_stone = MonoSingleton<WebModelData>.GetInstance.MasterData.Stones.GetStoneForStoneID(id);
				}
				return _stone;
			}
		}
	}
}
