public static class ResetSceneController
{
	public const string FirstSceneName = "StartScene";

	// Restarts the game from its first scene, whatever loading locks are held.
	public static void ResetGame()
	{
		WorldManager.ForceLoadLevel(FirstSceneName, false);
	}
}
