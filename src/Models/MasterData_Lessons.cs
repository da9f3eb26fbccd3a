/*
 * The lessons table; its rows expose lesson_type as an enum.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The lessons master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Lessons : MasterDataCached<MasterData_Lessons, MasterData_Lesson>
	{
		protected override string DataName { get { return "lessons"; } }

		/// <summary>
		/// Returns the Datas list itself.
		/// </summary>
		public List<MasterData_Lesson> Lessons { get { return this.Datas; } }
	}
}
