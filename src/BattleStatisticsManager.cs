using System;
using UnityEngine;

/// <summary>
/// What happened in the battle, kept for the sub-missions and the quest's save.
/// </summary>
public class BattleStatisticsManager : SimpleSingleton<BattleStatisticsManager>
{
	[Serializable]
	public class StatisticData
	{
		public int TakenTreasure;
		public int TotalTreasure;
		public int UnitDown;
		public int ActivePlayerUnitDown;
		public int EnemyCount;
		public int KillCount;
		public int DamageTaken;
		public int SkillCount;
		public int ContinueCount;
		public float BattleTime;
	}

	private StatisticData statistics = new StatisticData();

	public StatisticData Statistics
	{
		get { return statistics; }
	}

	public void AddUnitDown()
	{
		statistics.UnitDown++;
	}

	/// <summary>
	/// A unit of the local player's own deck went down.
	/// </summary>
	public void AddActivePlayerUnitDown()
	{
		statistics.ActivePlayerUnitDown++;
	}

	/// <summary>
	/// Counts the time spent in the battle phase.
	/// </summary>
	private void Update()
	{
		if (SimpleSingleton<BattlePhaseManager>.GetInstance.IsInBattle)
		{
			statistics.BattleTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// Without saved data the statistics start over.
	/// </summary>
	public void LoadData(StatisticData data)
	{
		statistics = data ?? new StatisticData();
	}
}
