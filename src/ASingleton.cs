/*
 * Keeps one live T per type in a static field: lookups fill it lazily with a scene search, Awake
 * claims it or removes a duplicate, and OnDestroy releases it.
 */
using UnityEngine;

public abstract class ASingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T instance;

	public abstract string TypeName { get; }

	public bool IsMarkedForDestroy { get; private set; }

	public static bool HasInstance()
	{
		return TryFindInstance() != null;
	}

	protected static T TryFindInstance()
	{
		if (instance == null)
		{
			instance = Object.FindObjectOfType<T>();
		}
		return instance;
	}

	protected virtual void Awake()
	{
		// A behaviour deriving from a singleton of another type lives beside the real instance.
		if (!(this is T))
		{
			return;
		}
		// A second copy destroys only this component, not its game object, and sets
		// IsMarkedForDestroy, which derived Awake code can read after base.Awake.
		if (TryFindInstance() != null && instance != this)
		{
			Debug.LogError(TypeName + " " + typeof(T).Name + " already exists, destroying the new one on " + name);
			IsMarkedForDestroy = true;
			Destroy(this);
			return;
		}
		instance = this as T;
	}

	protected virtual void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
