/*
 * SetDestination is polled each call. It stops and fails when the fighter may not move, stops and
 * succeeds within range, and otherwise steps the locomotion toward the target and reports
 * InProgress.
 */
using UnityEngine;

/// <summary>
/// Walking to a place: each call moves toward the target until within range.
/// </summary>
public class EntityDestinationController : MonoBehaviour
{
	private EntityController entity;

	void Awake()
	{
		entity = GetComponent<EntityController>();
	}

	public AEntityCommand.ActionResult SetDestination(Transform target, float range)
	{
		if (target == null || !entity.AbilityController.CanMove || !entity.CanExecuteAction())
		{
			StopMove();
			return AEntityCommand.ActionResult.Failure;
		}
		Vector3 toTarget = target.position - entity.LocalTransform.position;
		// Height is dropped, so range is measured on the ground. For example, an offset of (3, 4,
		// 0) with range 2 is 3 away, so the call returns InProgress.
		toTarget.y = 0f;
		if (toTarget.magnitude <= range)
		{
			StopMove();
			return AEntityCommand.ActionResult.Success;
		}
		entity.LocomotionController.Move(toTarget.normalized);
		return AEntityCommand.ActionResult.InProgress;
	}

	public void StopMove()
	{
		if (entity.LocomotionController != null)
		{
			entity.LocomotionController.Stop();
		}
	}
}
