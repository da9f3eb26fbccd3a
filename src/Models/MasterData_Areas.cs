/*
 * Holds the area rows under the data name advs' sibling "areas", handing out the table's own list
 * rather than a copy.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The areas master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Areas : MasterDataCached<MasterData_Areas, MasterData_Area>
	{
		protected override string DataName { get { return "areas"; } }

		public List<MasterData_Area> Areas { get { return this.Datas; } }
	}
}
