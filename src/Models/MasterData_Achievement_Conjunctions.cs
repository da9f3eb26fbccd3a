/*
 * Holds the achievement conjunction rows under the data name achievement_conjunctions.
 */
using System.Collections.Generic;

namespace Models
{
	/// <summary>
	/// The achievement conjunctions master table.
	/// </summary>
	[System.Serializable]
	public class MasterData_Achievement_Conjunctions : MasterDataCached<MasterData_Achievement_Conjunctions, MasterData_Achievement_Conjunction>
	{
		protected override string DataName { get { return "achievement_conjunctions"; } }

		public MasterData_Achievement_Conjunction GetConjunctionFromID(int conjunctionId)
		{
			// A linear scan that returns the first row with that conjunction_id, or null when none
			// matches.
			return this.Datas.Find(x => x.conjunction_id == conjunctionId);
		}
	}
}
