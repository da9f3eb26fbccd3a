using UnityEngine;

/// <summary>
/// A door of the level: while locked its colliders are on and block the way, unlocked they let it through.
/// </summary>
public class WallElement : MonoBehaviour
{
	public bool IsLocked { get; private set; }

	public void Lock()
	{
		SetLocked(true);
	}

	public void Unlock()
	{
		SetLocked(false);
	}

	void SetLocked(bool locked)
	{
		IsLocked = locked;
		foreach (Collider wall in GetComponentsInChildren<Collider>(true))
		{
			wall.enabled = locked;
		}
	}
}
