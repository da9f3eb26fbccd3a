// Stand-in for Unity's SceneManager: a load destroys what is not DontDestroyOnLoad and calls the builder the host registered.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public int handle { get; internal set; }

		public bool IsValid()
		{
			return handle != 0;
		}

		public bool isLoaded
		{
			get { return IsValid(); }
		}
	}

	public static class SceneManager
	{
		private static Scene activeScene;
		internal static string pendingScene;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		internal static int ActiveSceneHandle
		{
			get { return activeScene.handle; }
		}

		internal static Scene SceneForHandle(int handle)
		{
			if (handle == activeScene.handle) {
				return activeScene;
			}
			return new Scene { name = handle == -1 ? "DontDestroyOnLoad" : "", handle = handle };
		}

		internal static void Reset()
		{
			activeScene = new Scene();
			pendingScene = null;
			sceneLoaded = null;
		}

		public static Scene GetActiveScene()
		{
			return activeScene;
		}

		// Unity completes a load in the next frame; so does the stand-in.
		public static void LoadScene(string sceneName)
		{
			pendingScene = sceneName;
		}

		internal static void LoadPending()
		{
			string sceneName = pendingScene;
			pendingScene = null;
			Action builder;
			if (!EngineLoop.Scenes.TryGetValue(sceneName, out builder)) {
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject root in EngineLoop.RootObjects.ToArray()) {
				if (!root.m_DontDestroyOnLoad && !root.m_IsPrefabAsset) {
					root.DestroyNow();
				}
			}
			activeScene = new Scene { name = sceneName, handle = activeScene.handle + 1 };
			builder();
			if (sceneLoaded != null) {
				sceneLoaded(activeScene, LoadSceneMode.Single);
			}
		}
	}
}
