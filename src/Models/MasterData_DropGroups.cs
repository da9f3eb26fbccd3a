using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The drop groups master table: the drops of each group that an enemy's row names.
	/// </summary>
	[System.Serializable]
	public class MasterData_DropGroups : MasterDataCached<MasterData_DropGroups, MasterData_DropGroup>
	{
		protected override string DataName { get { return "drop_groups"; } }

		public List<MasterData_DropGroup> DropGroups { get { return this.Datas; } }
	}
}
