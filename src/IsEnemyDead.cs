/*
 * True once every spawn point under Enemy with valid spawn data has spawned and its enemy is dead
 * or gone; after that first true, every check returns false.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble-LD")]
public class IsEnemyDead : MarbleLDCondition
{
	public BBParameter<Transform> Enemy = new BBParameter<Transform>();

	bool succedeed = false;
	SpawnPoint_Enemy[] Enemies;

	protected override bool OnCheck()
	{
        if (succedeed)
        {
            return false;
        }

		if (!Enemy.isNull)
		{
			if (Enemies == null)
			{
				// The children are collected on the first check and cached, so points added later
				// are not seen.
				Enemies = Enemy.value.GetComponentsInChildren<SpawnPoint_Enemy>();
			}
			for (int i = 0; i < Enemies.Length; i++)
			{
				if (!Enemies[i].IsSpawnDataValid)
				{
					continue;
				}
				if (!Enemies[i].IsSpawned || (Enemies[i].Enemy != null && !Enemies[i].Enemy.Entity.DeathController.IsDead))
				{
					return false;
				}
			}
		}
		succedeed = true;
        return true;
	}
}
