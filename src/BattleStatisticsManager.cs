using System;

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
	/// Without saved data the statistics start over.
	/// </summary>
	public void LoadData(StatisticData data)
	{
		statistics = data ?? new StatisticData();
	}
}
