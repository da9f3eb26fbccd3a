/*
 * Singleton base for components: GetInstance adds T to a new GameObject when none is found, and
 * Awake keeps unmarked T instances across scene loads.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : ASingleton<T> where T : MonoBehaviour
{
	public override string TypeName
	{
		get { return "MonoSingleton"; }
	}

	public static T GetInstance
	{
		get
		{
			if (TryFindInstance() == null)
			{
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return instance;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		if (!IsMarkedForDestroy && this is T)
		{
			DontDestroyOnLoad(gameObject);
		}
	}
}
