/*
 * The version list; GetMasterVersion searches Versions by table name for a table's version row.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The master versions master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Versions : MasterDataCached<MasterData_Versions, MasterData_Version>
	{
		protected override string DataName { get { return "versions"; } }

		/// <summary>
		/// UpdateTables downloads this list before it checks any other table.
		/// </summary>
		public List<MasterData_Version> Versions { get { return this.Datas; } }
	}
}
