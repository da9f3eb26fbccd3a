using UnityEngine;

/// <summary>
/// Waits in a coroutine until the container's fighter is loaded.
/// </summary>
public class EntityLoadOperation : CustomYieldInstruction
{
	private readonly EntityContainer container;

	public EntityLoadOperation(EntityContainer container)
	{
		this.container = container;
	}

	public virtual bool IsDone()
	{
		return container == null || container.Loader.IsLoaded;
	}

	public EntityContainer GetResult()
	{
		return container;
	}

	public override bool keepWaiting
	{
		get { return !IsDone(); }
	}
}
