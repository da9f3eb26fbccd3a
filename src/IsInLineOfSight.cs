using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble")]
public class IsInLineOfSight : MarbleCondition
{
	public BBParameter<Transform> Target;
	public BBParameter<float> HeightOffset = 0f;
	public BBParameter<float> MaxDistance = 20f;
	
	RaycastHit rayHit = new RaycastHit();
	Ray ray = new Ray();

	protected override bool OnCheck()
	{
		if (Target.value != null)
		{
			ray.origin = Self.Entity.LocalTransform.position + Vector3.up * HeightOffset.value;
			ray.direction = Target.value.position + Vector3.up * HeightOffset.value - ray.origin;

			// The ray reaches MaxDistance at most; a hit on a child collider's own transform counts
			// as blocked.
			bool hasHit = Physics.Raycast(ray, out rayHit, MaxDistance.value);
			if (hasHit && rayHit.transform == Target.value)
			{
				return true;
			}
		}
		return false;
	}
}
