using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Stops the UI's input while anyone holds a lock: the event system is off from the first Lock to
/// the matching last Unlock.
/// </summary>
public class InputLocker : MonoSingleton<InputLocker>
{
	private int lockCount;
	private EventSystem lockedEventSystem;

	public bool IsLocked
	{
		get { return lockCount > 0; }
	}

	public void Lock()
	{
		if (lockCount++ == 0)
		{
			lockedEventSystem = EventSystem.current;
			if (lockedEventSystem != null)
				lockedEventSystem.enabled = false;
		}
	}

	public void Unlock()
	{
		if (lockCount == 0)
		{
			Debug.LogWarning("InputLocker: Unlock without a Lock");
			return;
		}
		if (--lockCount == 0 && lockedEventSystem != null)
		{
			lockedEventSystem.enabled = true;
			lockedEventSystem = null;
		}
	}
}
