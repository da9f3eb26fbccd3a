// Stand-in for Unity's SceneManager: a load destroys what is not DontDestroyOnLoad (an additive load keeps it) and calls the builder the host registered.
using System;
using System.Collections.Generic;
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

		/// <summary>
		/// Same as IsValid here, whereas in Unity a valid scene can still be loading or unloaded,
		/// so isLoaded can be false.
		/// </summary>
		public bool isLoaded
		{
			get { return IsValid(); }
		}
	}

	public static class SceneManager
	{
		private static Scene activeScene;
		internal static string pendingScene;
		private static LoadSceneMode pendingMode;
		private static readonly Dictionary<int, Scene> additiveScenes = new Dictionary<int, Scene>();
		private static int lastHandle;
		private static int loadingHandle;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		internal static int ActiveSceneHandle
		{
			get { return loadingHandle != 0 ? loadingHandle : activeScene.handle; }
		}

		internal static Scene SceneForHandle(int handle)
		{
			if (handle == activeScene.handle) {
				return activeScene;
			}
			if (additiveScenes.ContainsKey(handle)) {
				return additiveScenes[handle];
			}
			return new Scene { name = handle == -1 ? "DontDestroyOnLoad" : "", handle = handle };
		}

		internal static void Reset()
		{
			activeScene = new Scene();
			pendingScene = null;
			sceneLoaded = null;
			additiveScenes.Clear();
			lastHandle = 0;
		}

		public static Scene GetActiveScene()
		{
			return activeScene;
		}

		// Unity completes a load in the next frame; so does the stand-in.
		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			pendingScene = sceneName;
			pendingMode = mode;
		}

		internal static void LoadPending()
		{
			string sceneName = pendingScene;
			pendingScene = null;
			LoadSceneMode mode = pendingMode;
			Action builder;
			// The error for a scene that isn't registered is logged when the pending load runs, a
			// frame after LoadScene; Unity logs it during the LoadScene call.
			if (!EngineLoop.Scenes.TryGetValue(sceneName, out builder)) {
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			Scene scene = new Scene { name = sceneName, handle = ++lastHandle };
			if (mode == LoadSceneMode.Additive) {
				additiveScenes[scene.handle] = scene;
				loadingHandle = scene.handle;
				try {
					builder();
				}
				finally {
					loadingHandle = 0;
				}
			}
			else {
				foreach (GameObject root in EngineLoop.RootObjects.ToArray()) {
					if (!root.m_DontDestroyOnLoad && !root.m_IsPrefabAsset) {
						root.DestroyNow();
					}
				}
				additiveScenes.Clear();
				activeScene = scene;
				builder();
			}
			if (sceneLoaded != null) {
				sceneLoaded(scene, mode);
			}
		}
	}
}
