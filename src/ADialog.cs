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
}
