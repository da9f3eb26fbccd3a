using UnityEngine;

/// <summary>
/// A list entry that shows one model: Initialize keeps the model and fills the entry, Refresh fills
/// it again from the same model.
/// </summary>
public abstract class UIEntry<T> : MonoBehaviour
{
	public T Model { get; private set; }

	public void Initialize(T model)
	{
		Model = model;
		OnInitialize(model);
	}

	public abstract void OnInitialize(T model);

	public virtual void Refresh()
	{
		OnInitialize(Model);
	}
}
