using UnityEngine;

/// <summary>
/// The object that holds a fighter: the fighter itself as a child, with its loader and its inputs
/// beside this component.
/// </summary>
public abstract class AEntityContainer : MonoBehaviour
{
	public enum Factions
	{
		Heroes,
		Villains
	}

	private EntityController entity;

	public Factions Faction { get; protected set; }

	public EntityController Entity
	{
		get
		{
			if (entity == null)
			{
				entity = GetComponentInChildren<EntityController>(true);
			}
			return entity;
		}
	}

	public EntityContainer_Input Input
	{
		get { return GetComponent<EntityContainer_Input>(); }
	}

	public EntityLoader Loader
	{
		get { return GetComponent<EntityLoader>(); }
	}

	/// <summary>
	/// Loaded and alive, also while waiting on the bench.
	/// </summary>
	public bool IsValid()
	{
		return Entity != null && Entity.IsValid(true);
	}

	/// <summary>
	/// Back to life with full HP at its spawn point.
	/// </summary>
	public void Respawn()
	{
		Entity.DeathController.Revive();
		Entity.CharacteristicsController.ResetValues();
		Entity.AnimationController.Play(EntityAnimationController.LocomotionState);
		Loader.PlaceAtSpawnPoint();
	}

	/// <summary>
	/// Gives the fighter the network view of the given id, owned by that player.
	/// </summary>
	public void SetOwner(PhotonPlayer owner, int viewID)
	{
		PhotonView view = Entity.GetComponent<PhotonView>();
		if (view == null)
		{
			view = Entity.gameObject.AddComponent<PhotonView>();
		}
		view.viewID = viewID;
		view.ownerId = owner != null ? owner.ID : 0;
		Entity.NetworkController.SetOwner(view);
	}

	/// <summary>
	/// Orders and walking stop while the map changes.
	/// </summary>
	public void OnStartMapSwitch()
	{
		if (Input != null && Input.Input != null)
		{
			Input.Input.CommandController.ClearCommands();
		}
		Entity.DestinationController.StopMove();
	}

	public void OnEndMapSwitch()
	{
		Loader.PlaceAtSpawnPoint();
	}
}
