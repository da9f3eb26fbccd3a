using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tells the other players of the room about the enemies that the master client spawns and wakes:
/// they spawn the same enemy under the same view id, and wake it when the master does.
/// </summary>
public class NetworkEnemyLoader : SimpleSingleton<NetworkEnemyLoader>
{
	// Scene view ids, the same for every player: the loader's own, then the enemies' in spawn order.
	public const int LoaderViewID = 2;
	public const int FirstEnemyViewID = 100;

	private int nextEnemyViewID = FirstEnemyViewID;
	// Wake orders that came before their enemy had loaded here.
	private readonly HashSet<int> pendingActivations = new HashSet<int>();
	private PhotonView view;

	protected override void Awake()
	{
		base.Awake();
		view = GetComponent<PhotonView>();
		if (view == null)
		{
			view = gameObject.AddComponent<PhotonView>();
		}
		view.viewID = LoaderViewID;
	}

	private static bool IsOnline
	{
		get { return NetworkManager.IsConnected && PhotonNetwork.inRoom; }
	}

	// Offline there is nobody to tell, so neither call sends anything.
	public void BroadcastEntity(AEntityContainer entityContainer)
	{
		if (!IsOnline)
		{
			return;
		}
		int viewID = nextEnemyViewID++;
		entityContainer.SetOwner(null, viewID);
		EntityContainer_Enemy enemy = entityContainer.GetComponent<EntityContainer_Enemy>();
		Models.BattleCharacterModel model = entityContainer.Entity.ModelCharacter;
		view.RPC("NET_ReceiveEntity", PhotonTargets.OthersBuffered, viewID, model.model_id, model.level, enemy != null && enemy.IsEssential, entityContainer.Loader.SpawnPoint.position);
	}

	public void BroadcastEntityActivation(AEntityContainer entityContainer)
	{
		PhotonView entityView = entityContainer.Entity.NetworkController.PhotonView;
		if (IsOnline && entityView != null)
		{
			view.RPC("NET_ReceiveEntityActivation", PhotonTargets.OthersBuffered, entityView.viewID);
		}
	}

	[PunRPC]
	private void NET_ReceiveEntity(int viewID, int modelId, int level, bool isEssential, Vector3 spawnPosition)
	{
		Models.BattleCharacterModel model = Models.MasterData_Enemies.GetBattleEnemyModel(modelId, level);
		if (model != null)
		{
			StartCoroutine(Spawn_IE(SimpleSingleton<EnemyLoader>.GetInstance.SpawnEnemy(model, isEssential), viewID, spawnPosition));
		}
	}

	private IEnumerator Spawn_IE(EntityLoadOperation operation, int viewID, Vector3 spawnPosition)
	{
		yield return operation;
		EntityContainer enemy = operation.GetResult();
		enemy.SetOwner(null, viewID);
		enemy.Loader.SetSpawnPoint(ClosestSpawnPoint(spawnPosition));
		// The enemy's AI runs on the master client, unless its model runs its own on every player.
		if (enemy.Entity.NetworkController.IsLocallyControlled)
		{
			enemy.Input.SetAsAI();
		}
		SimpleSingleton<EnemyManager>.GetInstance.AddSleepingEnemy(enemy);
		if (pendingActivations.Remove(viewID))
		{
			SimpleSingleton<EnemyManager>.GetInstance.ActivateEnemy(enemy);
		}
	}

	private static Transform ClosestSpawnPoint(Vector3 position)
	{
		Transform closest = null;
		foreach (SpawnPoint_Enemy spawnPoint in FindObjectsOfType<SpawnPoint_Enemy>())
		{
			if (closest == null || (spawnPoint.transform.position - position).sqrMagnitude < (closest.position - position).sqrMagnitude)
			{
				closest = spawnPoint.transform;
			}
		}
		return closest;
	}

	[PunRPC]
	private void NET_ReceiveEntityActivation(int viewID)
	{
		AEntityContainer enemy = SimpleSingleton<EnemyManager>.GetInstance.SleepingEnemies.Find(x => x.Entity.NetworkController.PhotonView != null && x.Entity.NetworkController.PhotonView.viewID == viewID);
		if (enemy == null)
		{
			pendingActivations.Add(viewID);
		}
		else
		{
			SimpleSingleton<EnemyManager>.GetInstance.ActivateEnemy(enemy);
		}
	}
}
