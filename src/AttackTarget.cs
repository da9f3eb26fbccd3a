/*
 * Makes the entity attack a blackboard target through its AttackController, failing at once when
 * the target is invalid or there is no controller.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble")]
public class AttackTarget : MarbleAction
{
	public BBParameter<AEntityContainer> Target;
	public BBParameter<int> AttackIndex = -1;
	
	protected override AEntityCommand.ActionResult OnExecuteAction()
	{
		if (!IsValid(Target.value))
		{
			return AEntityCommand.ActionResult.Failure;
		}
		if (Self.Entity.AttackController == null)
		{
			return AEntityCommand.ActionResult.Failure;
		}
		Self.Entity.AttackController.StartAction();
		// The base returns None, so the task keeps running and OnUpdateAction drives the attack
		// each frame.
		return base.OnExecuteAction();
	}
	
	protected override AEntityCommand.ActionResult OnUpdateAction()
	{
		// A target that has become null is passed on as a null entity instead of failing here.
		EntityController targetEntity = Target.value == null ? null : Target.value.Entity;
		return Self.Entity.AttackController.ExecuteAction(targetEntity, AttackIndex.value);
	}
}
