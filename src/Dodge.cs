/*
 * Makes the entity dodge through its DodgeController, choosing a direction every update: straight
 * back by default, away from a given transform, or toward it, with an optional random yaw.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble")]
public class Dodge : MarbleAction
{
	public BBParameter<Transform> DodgeAwayFrom = new BBParameter<Transform>();
	public BBParameter<float> AngleRandom = new BBParameter<float>();
	public BBParameter<bool> DodgeTowardTarget = new BBParameter<bool> (false);

	protected override AEntityCommand.ActionResult OnExecuteAction()
	{
		if (Self.Entity.DodgeController == null)
		{
			return AEntityCommand.ActionResult.Failure;
		}
		Self.Entity.DodgeController.StartDodge();
		// The base returns None, so the task keeps running and DoDodge decides when it ends.
		return base.OnExecuteAction();
	}

	protected override AEntityCommand.ActionResult OnUpdateAction()
	{
		Vector3 target = Self.Entity.LocalTransform.forward * -1f;
		if (DodgeAwayFrom.value != null)
		{
			target = Self.Entity.LocalTransform.position - DodgeAwayFrom.value.position;
			if (DodgeTowardTarget.value)
			{
				target *= -1f;
			}
			// A new random angle is drawn on every update; AngleRandom 60 gives an angle between
			// -30 and 30.
			if (AngleRandom.value > float.Epsilon)
			{
				var angle = Random.Range(AngleRandom.value * -0.5f, AngleRandom.value * 0.5f);
				target = MathHelper.VecRotateAroundWorldYAxis(target, angle);
			}
		}
		return Self.Entity.DodgeController.DoDodge(target);
	}
}
