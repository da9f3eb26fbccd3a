using System.Collections;
using UnityEngine;

/// <summary>
/// The loading scene's script: once the world is ready, it goes on to the scene that was asked for.
/// </summary>
public class LoadingSceneController : MonoBehaviour
{
	private IEnumerator Start()
	{
		while (!MonoSingleton<WorldManager>.GetInstance.IsReady)
		{
			yield return null;
		}
		WorldManager.LoadLevel(WorldManager.NextScene);
	}
}
