/*
 * Sets up a fighter through its container. LoadEntity initializes the fighter, loads its model and
 * places it at the spawn point. Whether the fighter is shown then depends on the asleep flag and
 * on whether its model is loaded.
 */
using UnityEngine;

/// <summary>
/// Loads a fighter from its character model and places it; an asleep fighter stays off the field
/// until woken up.
/// </summary>
public class EntityLoader : MonoBehaviour
{
	public bool IsAsleep { get; private set; }
	public Transform SpawnPoint { get; private set; }
	public int SpawnPointIndex { get; private set; }

	private AEntityContainer Container
	{
		// GetComponent runs again on every access; nothing is cached.
		get { return GetComponent<AEntityContainer>(); }
	}

	public bool IsLoaded
	{
		get { return Container.Entity.ModelLoader.IsLoaded; }
	}

	public void LoadEntity(Models.BattleCharacterModel model)
	{
		EntityController entity = Container.Entity;
		entity.Initialize(model);
		entity.ModelLoader.LoadModel(model.model_id);
		PlaceAtSpawnPoint();
		// An asleep fighter is still loaded and placed, only kept hidden until WakeUp.
		entity.gameObject.SetActive(!IsAsleep);
	}

	public void SetAsleep()
	{
		IsAsleep = true;
		Container.Entity.gameObject.SetActive(false);
	}

	public void WakeUp()
	{
		IsAsleep = false;
		// Waking before the model is loaded leaves the fighter hidden.
		Container.Entity.gameObject.SetActive(IsLoaded);
	}

	/// <summary>
	/// The index defaults to -1 when the caller gives none; placing right away moves the fighter
	/// now.
	/// </summary>
	public void SetSpawnPoint(Transform spawnPoint, int spawnPointIndex = -1)
	{
		SpawnPoint = spawnPoint;
		SpawnPointIndex = spawnPointIndex;
		PlaceAtSpawnPoint();
	}

	public void PlaceAtSpawnPoint()
	{
		// With no spawn point set, placement is skipped and the fighter stays where it is.
		if (SpawnPoint != null)
		{
			Container.Entity.WarpToPosition(SpawnPoint.position, SpawnPoint.forward);
		}
	}
}
