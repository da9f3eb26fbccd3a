using UnityEngine;

/// <summary>
/// Walking: each frame's Move order gives a direction and a share of the speed; without one the
/// fighter stands.
/// </summary>
public class EntityLocomotionController : MonoBehaviour
{
	public float Speed = 4f;

	private Vector3 moveVector;
	private EntityController entity;

	void Awake()
	{
		entity = GetComponent<EntityController>();
	}

	public void Move(Vector3 moveVector)
	{
		this.moveVector = entity.AbilityController.CanMove ? moveVector : Vector3.zero;
	}

	public void Stop()
	{
		moveVector = Vector3.zero;
	}

	void Update()
	{
		if (moveVector != Vector3.zero && entity.CanExecuteAction() && !entity.IsInLockState)
		{
			entity.SetForward(moveVector);
			entity.LocalTransform.position += moveVector * (Mathf.Max(0f, Speed * (1f + entity.CharacteristicsController.GetStatusPercent(EntityCharacteristicsController.Stats.Speed) / 100f)) * Time.deltaTime);
		}
		moveVector = Vector3.zero;
	}
}
