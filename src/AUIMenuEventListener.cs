using UnityEngine;

/// <summary>
/// A part of a menu that hears when UIMenuManager shows and hides its menu.
/// </summary>
public abstract class AUIMenuEventListener : MonoBehaviour
{
	public bool IsMenuActive { get; private set; }

	public virtual void OnMenuActivate()
	{
		IsMenuActive = true;
	}

	public virtual void OnMenuDeactivate()
	{
		IsMenuActive = false;
	}
}
