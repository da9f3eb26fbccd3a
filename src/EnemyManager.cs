/*
 * Keeps two lists of enemy containers. AddSleepingEnemy registers a container once. ActivateEnemy
 * moves it to the active list, hooks its death and unspawn events, and wakes its loader.
 * GetClosestEssentialEnemyFromPos searches only the active list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map's enemies: spawned asleep, woken when activated, put away once fallen.
/// </summary>
public class EnemyManager : SimpleSingleton<EnemyManager>
{
	public readonly List<AEntityContainer> SleepingEnemies = new List<AEntityContainer>();
	public readonly List<AEntityContainer> ActiveEnemies = new List<AEntityContainer>();

	public void AddSleepingEnemy(AEntityContainer enemy)
	{
		if (!SleepingEnemies.Contains(enemy))
		{
			SleepingEnemies.Add(enemy);
		}
	}

	/// <summary>
	/// False for an enemy that was not asleep here.
	/// </summary>
	public bool ActivateEnemy(AEntityContainer enemy)
	{
		// Remove fails for an unknown or already active enemy. A second activation therefore never
		// adds the enemy twice or subscribes its handlers again.
		if (!SleepingEnemies.Remove(enemy))
		{
			return false;
		}
		ActiveEnemies.Add(enemy);
		enemy.Entity.DeathController.OnUnspawn += () => enemy.Entity.gameObject.SetActive(false);
		enemy.Entity.DeathController.OnDeath += () => SimpleSingleton<BattleDropManager>.GetInstance.DropFrom(enemy);
		enemy.Loader.WakeUp();
		return true;
	}

	public EntityController GetClosestEssentialEnemyFromPos(Vector3 position)
	{
		EntityController closest = null;
		foreach (AEntityContainer enemy in ActiveEnemies)
		{
			EntityContainer_Enemy enemyInfo = enemy.GetComponent<EntityContainer_Enemy>();
			// Squared distances keep the same order as true distances without a square root. The
			// first valid essential enemy seeds closest, and on a tie the earlier one stays.
			if (enemy.Entity.IsValid() && enemyInfo != null && enemyInfo.IsEssential
				&& (closest == null || (enemy.Entity.LocalTransform.position - position).sqrMagnitude < (closest.LocalTransform.position - position).sqrMagnitude))
			{
				closest = enemy.Entity;
			}
		}
		return closest;
	}
}
