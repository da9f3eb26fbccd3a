/*
 * True when the target container passes MarbleAction.IsValid: present, active, alive and valid by
 * its entity.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble")]
public class IsTargetEntityValid : MarbleCondition
{
	public BBParameter<AEntityContainer> Target;
	
	protected override bool OnCheck ()
	{
		return Target.value != null && MarbleAction.IsValid(Target.value);
	}
}
