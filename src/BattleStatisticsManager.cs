using System;
using System.Collections.Generic;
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

	private readonly HashSet<AEntityContainer> countedUnits = new HashSet<AEntityContainer>();
	private readonly HashSet<AEntityContainer> unitsInSkill = new HashSet<AEntityContainer>();
	private PlayerDeck countedDeck;

	/// <summary>
	/// While in battle: the time, each enemy that comes into play and each one that falls, and the
	/// damage taken, the skills started and the continues of the local player's deck.
	/// </summary>
	private void Update()
	{
		if (!SimpleSingleton<BattlePhaseManager>.GetInstance.IsInBattle)
		{
			return;
		}
		statistics.BattleTime += Time.deltaTime;
		foreach (AEntityContainer enemy in SimpleSingleton<EnemyManager>.GetInstance.ActiveEnemies)
		{
			if (countedUnits.Add(enemy))
			{
				statistics.EnemyCount++;
				enemy.Entity.DeathController.OnDeath += () => statistics.KillCount++;
			}
		}
		PlayerDeck myDeck = SimpleSingleton<PlayerManager>.GetInstance.MyDeck;
		if (myDeck == null)
		{
			return;
		}
		if (countedDeck != myDeck)
		{
			countedDeck = myDeck;
			myDeck.OnDeckRespawn += deck => statistics.ContinueCount++;
		}
		foreach (AEntityContainer unit in myDeck.Players)
		{
			if (countedUnits.Add(unit))
			{
				unit.Entity.CharacteristicsController.OnReceiveDamage += (from, damage, isCriticalHit, isGuarded) => statistics.DamageTaken += damage;
			}
			if (!unit.Entity.SkillController.IsExecuting)
			{
				unitsInSkill.Remove(unit);
			}
			else if (unitsInSkill.Add(unit))
			{
				statistics.SkillCount++;
			}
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
