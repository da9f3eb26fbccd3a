using UnityEngine;

/// <summary>
/// Keeps this object on its target's position each frame.
/// </summary>
public class FollowTransform : MonoBehaviour
{
	private Transform target;

	public void SetTarget(Transform target)
	{
		this.target = target;
	}

	void LateUpdate()
	{
		if (target != null)
		{
			transform.position = target.position;
		}
	}
}
