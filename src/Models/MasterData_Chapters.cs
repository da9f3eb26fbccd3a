/*
 * The chapters table; a quest searches its Chapters list to reach its area.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The chapters master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Chapters : MasterDataCached<MasterData_Chapters, MasterData_Chapter>
	{
		protected override string DataName { get { return "chapters"; } }

		/// <summary>
		/// Returns the Datas list itself, not a copy.
		/// </summary>
		public List<MasterData_Chapter> Chapters { get { return this.Datas; } }
	}
}
