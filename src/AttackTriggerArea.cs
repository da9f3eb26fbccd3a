using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The area in front of a fighter that its attacks hit: within Radius and within Angle of its facing.
/// </summary>
public class AttackTriggerArea : MonoBehaviour
{
	public enum AttackState
	{
		None,
		Attacking,
		Charging,
		End
	}

	public float Radius = 2.5f;
	public float Angle = 120f;

	/// <summary>
	/// Every valid fighter in the area that the attack may hit.
	/// </summary>
	public List<EntityController> GetTargets(EntityController from, AAttack attack)
	{
		List<EntityController> targets = new List<EntityController>();
		foreach (EntityController entity in FindObjectsOfType<EntityController>())
		{
			Vector3 toEntity = entity.LocalTransform.position - transform.position;
			toEntity.y = 0f;
			if (entity != from && entity.IsValid() && AttackHelper.CanAttackTarget(from, entity, attack)
				&& toEntity.magnitude <= Radius && (toEntity.sqrMagnitude < 0.0001f || Vector3.Angle(transform.forward, toEntity) <= Angle * 0.5f))
			{
				targets.Add(entity);
			}
		}
		return targets;
	}
}
