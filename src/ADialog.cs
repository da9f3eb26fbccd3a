using UnityEngine;

/// <summary>
/// A dialog window: hidden until opened, shown while open.
/// </summary>
public abstract class ADialog : MonoBehaviour
{
	public bool IsOpen { get; private set; }

	protected virtual void Awake()
	{
		// A dialog that is active before anyone opened it starts hidden.
		if (!this.IsOpen)
		{
			this.gameObject.SetActive(false);
		}
	}

	protected virtual void OnDestroy()
	{
		this.IsOpen = false;
	}

	public virtual void Open()
	{
		this.IsOpen = true;
		this.gameObject.SetActive(true);
	}

	public virtual void Close()
	{
		this.IsOpen = false;
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// The back key closes the dialog.
	/// </summary>
	public virtual void OnEscape()
	{
		this.Close();
	}

	/// <summary>
	/// The given part of the dialog, or a new child holding one when the dialog was built without it.
	/// </summary>
	protected T MakePart<T>(T part, string partName) where T : Component
	{
		if (part != null) { return part; }
		var partObject = new GameObject(partName);
		partObject.transform.SetParent(this.transform, false);
		return partObject.AddComponent<T>();
	}
}
