using System.Collections;
using UnityEngine;

/// <summary>
/// A point of the level where an enemy of ModelId appears when the level design spawns it; the
/// enemy is woken as soon as it has loaded.
/// </summary>
public class SpawnPoint_Enemy : ASpawnPoint
{
	public int ModelId;
	public bool IsEssential = true;

	public bool IsSpawnDataValid
	{
		get { return ModelId > 0; }
	}

	// Set once the spawn has finished loading; Enemy is null if the load gave nothing.
	public bool IsSpawned { get; private set; }

	public AEntityContainer Enemy { get; private set; }

	private EntityLoadOperation spawnOperation;

	// Spawns once; a second call while loading or after does nothing.
	public void Spawn()
	{
		if (!IsSpawnDataValid || spawnOperation != null)
		{
			return;
		}
		spawnOperation = SimpleSingleton<EnemyLoader>.GetInstance.SpawnEnemy(this);
		if (spawnOperation != null)
		{
			StartCoroutine(Activate_IE(spawnOperation));
		}
	}

	IEnumerator Activate_IE(EntityLoadOperation operation)
	{
		yield return operation;
		Enemy = operation.GetResult();
		IsSpawned = true;
		if (Enemy != null)
		{
			SimpleSingleton<EnemyLoader>.GetInstance.ActivateEnemy(Enemy);
		}
	}
}
