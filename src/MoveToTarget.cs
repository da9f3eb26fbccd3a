/*
 * Steers the entity through its DestinationController each update, toward a valid entity target
 * first, else a plain transform, keeping within Range.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble")]
public class MoveToTarget : MarbleAction
{
	public BBParameter<AEntityContainer> Target;
	public BBParameter<Transform> TargetTransform;
	public BBParameter<float> Range;
	public BBParameter<bool> ReturnSuccess = false;
	
	/// <summary>
	/// An entity without a DestinationController fails on execute.
	/// </summary>
	protected override bool CanExecute()
	{
		if (Self.Entity.DestinationController == null)
		{
			return false;
        }
		return base.CanExecute();
	}
	
	protected override AEntityCommand.ActionResult OnUpdateAction()
	{
		base.OnUpdateAction();
		AEntityCommand.ActionResult result = AEntityCommand.ActionResult.Failure;
		// With neither target usable, the result stays Failure and the task ends.
		if (IsValid(Target.value))
		{
			result = Self.Entity.DestinationController.SetDestination(Target.value.Entity.LocalTransform, Range.value);
		}
		else if (TargetTransform.value != null)
		{
			result = Self.Entity.DestinationController.SetDestination(TargetTransform.value, Range.value);
		}

		// ReturnSuccess turns the first InProgress into Success, ending the task once a
		// destination is set instead of updating it each frame.
		if (ReturnSuccess.value && result == AEntityCommand.ActionResult.InProgress)
		{
			result = AEntityCommand.ActionResult.Success;
		}
		return result;
	}
}
