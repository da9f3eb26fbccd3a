/*
 * GetInstance reruns TryFindInstance on every read and stores the result in the inherited instance
 * field.
 */
using UnityEngine;

public abstract class SimpleSingleton<T> : ASingleton<T> where T: MonoBehaviour
{
	protected SimpleSingleton() : base() { }

	public override string TypeName
	{
		get { return "SimpleSingleton"; }
	}
	public static T GetInstance
	{
		get
		{
			instance = TryFindInstance();

			return instance;
		}
	}
}
