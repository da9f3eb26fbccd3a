/*
 * True when TargetTransform is strictly closer than Range to the entity.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble")]
public class IsTargetInRange : MarbleCondition
{
	public BBParameter<Transform> TargetTransform;
	public BBParameter<float> Range = 1f;
	
	protected override string info
	{
		get
		{
			return "Is " + this.TargetTransform + " in range of " + this.Range;
		}
	}

	protected override bool OnCheck()
	{
		if (TargetTransform.value != null)
		{
			float targetDistance =  (Self.Entity.LocalTransform.position - TargetTransform.value.position).sqrMagnitude;
			// Compared squared and with <, so at Range 1 a target exactly 1 unit away fails (1 < 1
			// is false).
			if (targetDistance < Range.value * Range.value)
			{
				return true;
			}
		}
		return false;
	}
}
