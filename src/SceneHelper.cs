/*
 * Tells whether the active scene's name equals the given one exactly.
 */
using UnityEngine.SceneManagement;

public static class SceneHelper
{
	public static bool IsCurrentSceneName(string sceneName)
	{
		return SceneManager.GetActiveScene().name == sceneName;
	}
}
