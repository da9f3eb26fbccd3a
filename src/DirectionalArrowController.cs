using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Points the player at the objectives of the map (exits, target areas); the closest active one is
/// the way to go.
/// </summary>
public class DirectionalArrowController : SimpleSingleton<DirectionalArrowController>
{
	public List<Transform> Targets = new List<Transform>();

	public static Transform GetTargetTransform(Transform from)
	{
		if (!HasInstance() || from == null)
		{
			return null;
		}
		Transform closest = null;
		foreach (Transform target in GetInstance.Targets)
		{
			if (target != null && target.gameObject.activeInHierarchy
				&& (closest == null || (target.position - from.position).sqrMagnitude < (closest.position - from.position).sqrMagnitude))
			{
				closest = target;
			}
		}
		return closest;
	}
}
