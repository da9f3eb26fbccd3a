/*
 * Spawns and activates enemies, and only on the master client. The spawn-point overload looks up
 * an enemy model by id at the selected quest's level. It instantiates a villain container under
 * EnemyHolder, sets it asleep and starts loading it. A coroutine then waits for that load, binds
 * the spawn point, switches input to AI, registers the enemy as sleeping and broadcasts it. The
 * operation returned to the caller reports done only when that coroutine ends.
 */
using Models;
using System;
using System.Collections;
using UnityEngine;

public class EnemyLoader : SimpleSingleton<EnemyLoader>
{
	public AEntityContainer EnemyEntityContainerPrefab;

	public Transform EnemyHolder;

	public EntityLoadOperation SpawnEnemy(Models.BattleCharacterModel enemyCharacter, bool isEssential)
	{
		GameObject containerObject = UnityEngine.Object.Instantiate<GameObject>(EnemyEntityContainerPrefab.gameObject);
		containerObject.transform.SetParent(EnemyHolder);
		EntityContainer container = containerObject.GetComponent<EntityContainer>();
		EntityContainer_Enemy enemyInfo = container.gameObject.AddMissingComponent<EntityContainer_Enemy>();
		enemyInfo.SetEssential(isEssential);
		container.SetFaction(AEntityContainer.Factions.Villains);
		container.Loader.SetAsleep();
		container.Loader.LoadEntity(enemyCharacter);
		return new EntityLoadOperation(container);
	}

	private IEnumerator PostSpawnEnemy_IE(EntityLoadOperation entityLoadOpInternal, EntityLoadOperationEx entityLoadOp, ASpawnPoint spawnPoint)
	{
		yield return entityLoadOpInternal;
		EntityContainer entityContainer = entityLoadOpInternal.GetResult();
		if (entityContainer != null)
		{
			entityContainer.Loader.SetSpawnPoint(spawnPoint.transform);
			entityContainer.Input.SetAsAI();
			SimpleSingleton<EnemyManager>.GetInstance.AddSleepingEnemy(entityContainer);
			SimpleSingleton<NetworkEnemyLoader>.GetInstance.BroadcastEntity(entityContainer);
		}
		// This is set even when loading yielded no container, so anything waiting on the operation
		// still finishes.
		entityLoadOp.SetInitialized();
		yield break;
	}

	public EntityLoadOperation SpawnEnemy(SpawnPoint_Enemy spawnPoint)
	{
		// Clients that are not the master get null and spawn nothing.
		if (!NetworkManager.IsMasterClient)
		{
			return null;
		}
		EntityLoadOperationEx entityLoadOperationEx = null;
		// The level defaults to 1 when there is no quest model or no selected quest.
		int level = 1;
		if (MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel != null && MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedQuest != null)
		{
			level = MonoSingleton<WebModelData>.GetInstance.CurrentQuestModel.SelectedQuest.level;
		}
		Models.BattleCharacterModel battleEnemyModel = MasterData_Enemies.GetBattleEnemyModel(spawnPoint.ModelId, level);
		// An unknown model id logs the id and map name, and the method returns null.
		if (battleEnemyModel == null)
		{
			UnityEngine.Debug.LogError("No enemy character model for ID : " + spawnPoint.ModelId + " on map : " + SimpleSingleton<BattleMapLoader>.GetInstance.CurrentMapName);
		}
		else
		{
			EntityLoadOperation entityLoadOperation = SpawnEnemy(battleEnemyModel, spawnPoint.IsEssential);
			// Wraps the same container so callers wait for the post-spawn setup as well as the
			// load.
			entityLoadOperationEx = new EntityLoadOperationEx(entityLoadOperation.GetResult());
			StartCoroutine(PostSpawnEnemy_IE(entityLoadOperation, entityLoadOperationEx, spawnPoint));
		}
		return entityLoadOperationEx;
	}

	public void ActivateEnemy(AEntityContainer entityContainer)
	{
		if (!NetworkManager.IsMasterClient)
		{
			return;
		}
		// The activation is broadcast only when the enemy manager reports that it succeeded.
		if (SimpleSingleton<EnemyManager>.GetInstance.ActivateEnemy(entityContainer))
		{
			SimpleSingleton<NetworkEnemyLoader>.GetInstance.BroadcastEntityActivation(entityContainer);
		}
	}
}
