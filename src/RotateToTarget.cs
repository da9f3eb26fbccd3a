/*
 * Turns the entity a little each update toward a valid entity target, else a plain transform, and
 * succeeds once its facing is within MaxAngle degrees; with no target it fails.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble")]
public class RotateToTarget : MarbleAction
{
	public BBParameter<AEntityContainer> Target;
	public BBParameter<Transform> TargetTransform;
	public BBParameter<bool> ReturnSuccess = false;
	public BBParameter<int> RotateSpeed = 10;
	public BBParameter<int> MaxAngle = 5;
	
	protected override bool CanExecute()
	{
		return base.CanExecute();
	}
	
	protected override AEntityCommand.ActionResult OnUpdateAction()
	{
		base.OnUpdateAction();

		Vector3 targetPosition = Vector3.zero;
		if (IsValid(Target.value))
		{
			targetPosition = Target.value.Entity.LocalTransform.position - Self.Entity.LocalTransform.position;
		}
		else if (TargetTransform.value != null)
		{
			targetPosition = TargetTransform.value.position - Self.Entity.LocalTransform.position;
		}
		else
		{
			return AEntityCommand.ActionResult.Failure;
		}

		// The turn rate is RotateSpeed degrees per second: at 10 and 60 frames per second each
		// step is about 0.17 degrees.
		Vector3 rotatedAnglePosition = Vector3.RotateTowards(Self.Entity.LocalTransform.forward, targetPosition, RotateSpeed.value * Mathf.Deg2Rad * Time.deltaTime, MaxAngle.value * Mathf.Deg2Rad);
		Self.Entity.SetForward(rotatedAnglePosition);

		// Vector3.Angle is in degrees, so MaxAngle 5 ends the task once the new facing is within 5
		// degrees of the target direction.
		if (Vector3.Angle(rotatedAnglePosition, targetPosition) <= MaxAngle.value)
		{
			return AEntityCommand.ActionResult.Success;
		}

		return AEntityCommand.ActionResult.InProgress;
	}
}
