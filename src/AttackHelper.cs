/*
 * Decides whether one entity may hit another by treating GameObject layers as teams, and maps
 * physics colliders back to their EntityController through the attached Rigidbody.
 */
using UnityEngine;

public static class AttackHelper
{
	public static bool CanAttackTarget(int fromLayer,int targetLayer, AAttack.AttackTargets targetType)
	{
		// Same layer counts as allied and different as enemy: layers 8 and 9 pass Enemies but fail
		// Allies, while Both passes any pair.
		if(targetType == AAttack.AttackTargets.Allies && fromLayer == targetLayer)
			return true;
		else if(targetType == AAttack.AttackTargets.Enemies && fromLayer != targetLayer)
			return true;
		else if(targetType == AAttack.AttackTargets.Both)
			return true;
		
		// Any other target setting gives false.
		return false;
	}

	public static bool CanAttackTarget(EntityController from, EntityController target, AAttack attack)
	{
		// A missing attacker, target or attack gives false.
		if(from != null && target != null && attack != null)
		{
			int fromLayer = from.gameObject.layer;
			int targetLayer = target.gameObject.layer;

			return CanAttackTarget(fromLayer,targetLayer, attack.Target);
		}

		return false;
	}
	
	public static bool CanAttackTarget(EntityController from, Collider targetCollider, AAttack attack)
	{
		// A collider without a Rigidbody, or whose Rigidbody's own GameObject has no
		// EntityController, yields null and so false.
		EntityController targetEntity = GetEntityFromCollider(targetCollider);
		return CanAttackTarget(from, targetEntity, attack);
	}
	
	public static EntityController GetEntityFromRigidBody(Rigidbody rigidBody)
	{
		EntityController entity = null;
		if(rigidBody != null)
		{
			entity = rigidBody.GetComponent<EntityController>();
		}
		
		return entity;
	}
	
	public static EntityController GetEntityFromCollider(Collider target)
	{	
		EntityController entity = null;
		if(target.attachedRigidbody != null)
		{
			entity = GetEntityFromRigidBody(target.attachedRigidbody);
		}
		
		return entity;
	}
}
