/*
 * Copies the TargetController's current target container and its transform into two blackboard
 * variables, succeeding when there is a target and failing otherwise.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble")]
public class FindClosestEnemy : MarbleAction
{
	public BBParameter<AEntityContainer> SaveTo_Entity;
	public BBParameter<Transform> SaveTo_Transform;
	
	protected override AEntityCommand.ActionResult OnExecuteAction()
	{
		base.OnExecuteAction();
		AEntityContainer target = Self.Entity.TargetController.TargetContainer;
		// With no target, both blackboard variables keep their old values.
		if (target != null)
		{
			SaveTo_Entity.value = target;
			SaveTo_Transform.value = SaveTo_Entity.value == null ? null : SaveTo_Entity.value.Entity.LocalTransform;
		}
		return target == null ? AEntityCommand.ActionResult.Failure : AEntityCommand.ActionResult.Success;
	}
}
