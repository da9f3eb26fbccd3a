/*
 * True when a target is set and the entity's AttackController reports it within short range.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble")]
public class IsTargetInAttackRange : MarbleCondition
{
	public BBParameter<AEntityContainer> Target;
	
	protected override bool OnCheck()
	{
		if (Target.value != null && Self.Entity.AttackController.IsInShortRange(Target.value.Entity))
		{
			return true;
		}
		return false;
	}
}
