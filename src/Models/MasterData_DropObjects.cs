/*
 * The drop objects table, which only exposes its rows as a list.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The drop objects master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_DropObjects : MasterDataCached<MasterData_DropObjects, MasterData_DropObject>
	{
		protected override string DataName { get { return "drop_objects"; } }

		/// <summary>
		/// This is the Datas list itself, so changes made through it show in the table.
		/// </summary>
		public List<MasterData_DropObject> DropObjects { get { return this.Datas; } }
	}
}
