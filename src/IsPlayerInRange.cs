/*
 * Checks whether the local player, or any player, is within Range of the Target transform.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("Marble-LD")]
public class IsPlayerInRange : MarbleLDCondition
{
	public enum TriggerTargets
	{
		MyPlayer,
		AnyPlayer
	}
	public BBParameter<TriggerTargets> TargetType = new BBParameter<TriggerTargets>();
    public BBParameter<Transform> Target = new BBParameter<Transform>();
	public BBParameter<float> Range = new BBParameter<float>();

	bool IsInRange(AEntityContainer entityContainer)
	{
		if (Target.value != null && entityContainer != null)
		{
			// Squared distances avoid a square root; the edge counts as in range, so with Range 5
			// a player 5 units away passes (25 <= 25). A null Target or player is never in range.
			return (entityContainer.Entity.LocalTransform.position-Target.value.position).sqrMagnitude <= Range.value*Range.value;
		}
		return false;
	}
	
	protected override bool OnCheck()
	{
		if (TargetType.value == TriggerTargets.MyPlayer)
		{
			return IsInRange(SimpleSingleton<PlayerManager>.GetInstance.MyPlayer);
		}
		// AnyPlayer returns true on the first player found in range.
		for (int i=0; i<SimpleSingleton<PlayerManager>.GetInstance.Players.Count; i++)
		{
			if (IsInRange(SimpleSingleton<PlayerManager>.GetInstance.Players[i]))
			{
				return true;
			}
		}
		return false;
	}
}
