/*
 * Keeps the entity guarding through its GuardController, each update facing toward the Target
 * transform or, without one, along its own forward direction.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble")]
public class Guard : MarbleAction
{
	public BBParameter<Transform> Target = new BBParameter<Transform>();

	protected override AEntityCommand.ActionResult OnExecuteAction()
	{
		if (Self.Entity.GuardController == null)
		{
			return AEntityCommand.ActionResult.Failure;
		}
		// The base returns None, so the task keeps running until DoGuard returns Success or
		// Failure.
		return base.OnExecuteAction();
	}
	
	protected override AEntityCommand.ActionResult OnUpdateAction()
	{
		Vector3 targetPosition = Self.Entity.LocalTransform.forward;
		if (Target.value != null)
		{
			targetPosition = Target.value.position - Self.Entity.LocalTransform.position;
		}
		return Self.Entity.GuardController.DoGuard(targetPosition);
	}
}
