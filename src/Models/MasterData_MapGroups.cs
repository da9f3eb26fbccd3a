/*
 * Map group rows, downloaded by MasterDataContainer.UpdateTables only when their cached copy is
 * missing or of another version.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The map groups master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_MapGroups : MasterDataCached<MasterData_MapGroups, MasterData_MapGroup>
	{
		protected override string DataName { get { return "map_groups"; } }

		public List<MasterData_MapGroup> MapGroups { get { return this.Datas; } }
	}
}
