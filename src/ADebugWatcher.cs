using UnityEngine;

/// <summary>
/// A debug panel: DebugMenu lists it by Title, and while it is the chosen one draws it each GUI pass
/// and updates it each frame.
/// </summary>
public abstract class ADebugWatcher : MonoBehaviour
{
	public abstract string Title { get; }

	protected abstract void OnDisplayGUI();

	protected abstract void OnUpdate();

	public void DisplayGUI()
	{
		OnDisplayGUI();
	}

	public void UpdateWatcher()
	{
		OnUpdate();
	}
}
