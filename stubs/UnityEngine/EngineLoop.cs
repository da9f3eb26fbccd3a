// The engine stand-in's own player loop (not a Unity name): a host or a test steps frames with a given delta time,
// feeds input for the next frame, registers the scenes and resources that Unity's files would hold, and resets the world.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<GameObject> RootObjects = new List<GameObject>();
		internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		private static readonly List<GameObject> pendingTaps = new List<GameObject>();
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		private static bool inFrame;

		public static void Reset()
		{
			foreach (Object o in Object.AllObjects.ToArray()) {
				o.m_Destroyed = true;
			}
			Object.AllObjects.Clear();
			RootObjects.Clear();
			Scenes.Clear();
			Resources.Registered.Clear();
			pendingDestroys.Clear();
			pendingTaps.Clear();
			SceneManager.Reset();
			Time.deltaTime = 0f;
			Time.time = 0f;
			Time.frameCount = 0;
			Array.Clear(Input.previous, 0, 3);
			Array.Clear(Input.current, 0, 3);
			Array.Clear(Input.next, 0, 3);
			Input.m_Touches = new Touch[0];
			Input.m_NextTouches = new Touch[0];
			QualitySettings.Reset();
			PlayerPrefs.Forget();
			GUILayout.Clear();
			lock (Debug.Logs) {
				Debug.Logs.Clear();
			}
		}

		public static void SetPersistentDataPath(string path)
		{
			Application.persistentDataPath = path;
			PlayerPrefs.Forget();
		}

		public static void RegisterScene(string sceneName, Action builder)
		{
			Scenes[sceneName] = builder;
		}

		public static void RegisterResource(string path, Object asset)
		{
			Resources.Registered[path] = asset;
		}

		// A prefab asset: it and what is parented under it get no messages until instantiated.
		public static GameObject NewPrefab(string prefabName, params Type[] components)
		{
			GameObject go = new GameObject(prefabName);
			go.m_IsPrefabAsset = true;
			foreach (Type type in components) {
				go.AddComponent(type);
			}
			return go;
		}

		public static void SetMouseButton(int button, bool pressed)
		{
			Input.next[button] = pressed;
		}

		public static void SetTouches(params Touch[] touches)
		{
			Input.m_NextTouches = touches;
		}

		public static void Tap(GameObject target)
		{
			pendingTaps.Add(target);
		}

		public static void Step(float deltaTime)
		{
			inFrame = true;
			try {
				Time.deltaTime = deltaTime;
				Time.time += Time.deltaTime;
				Time.frameCount++;
				Input.BeginFrame();
				WWW.WaitForRequests();
				if (SceneManager.pendingScene != null) {
					SceneManager.LoadPending();
				}
				DeliverTaps();
				List<Behaviour> behaviours = LiveBehaviours();
				foreach (Behaviour b in behaviours) {
					if (!b.m_Started && b.isActiveAndEnabled) {
						b.m_Started = true;
						object result = Send(b, "Start");
						if (result is System.Collections.IEnumerator && b is MonoBehaviour) {
							((MonoBehaviour)b).StartCoroutine((System.Collections.IEnumerator)result);
						}
					}
				}
				// Sent exactly once per Step whatever the delta time, unlike Unity, which runs
				// FixedUpdate on its fixed timestep, so zero or several times in one frame.
				SendAll(behaviours, "FixedUpdate");
				SendAll(behaviours, "Update");
				foreach (Behaviour b in behaviours) {
					MonoBehaviour mb = b as MonoBehaviour;
					if (mb == null || !mb.gameObject.activeInHierarchy) {
						continue;
					}
					foreach (Coroutine c in mb.m_Coroutines.ToArray()) {
						if (!c.IsDone && mb.gameObject.activeInHierarchy && c.IsReady()) {
							c.Resume();
						}
					}
				}
				foreach (Animator animator in behaviours.OfType<Animator>()) {
					if (animator.isActiveAndEnabled && animator.m_Started) {
						animator.Evaluate();
					}
				}
				SendAll(behaviours, "LateUpdate");
				GUILayout.Labels.Clear();
				// Sent once per frame here, while Unity calls OnGUI several times a frame, once
				// for each GUI event such as layout and repaint.
				SendAll(behaviours, "OnGUI");
			}
			finally {
				inFrame = false;
			}
			foreach (KeyValuePair<Object, float> pending in pendingDestroys.ToArray()) {
				if (pending.Value <= Time.time) {
					pendingDestroys.Remove(pending);
					Object.DestroyImmediate(pending.Key);
				}
			}
		}

		public static void RunFrames(int frames, float deltaTime)
		{
			for (int i = 0; i < frames; i++) {
				Step(deltaTime);
			}
		}

		// Steps frames until the condition holds; false when maxFrames pass first.
		public static bool RunUntil(Func<bool> condition, float deltaTime = 1f / 30f, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames; i++) {
				if (condition()) {
					return true;
				}
				Step(deltaTime);
			}
			return condition();
		}

		private static void DeliverTaps()
		{
			GameObject[] taps = pendingTaps.ToArray();
			pendingTaps.Clear();
			foreach (GameObject target in taps) {
				if (target == null || !target.activeInHierarchy) {
					continue;
				}
				foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>()) {
					handler.OnPointerClick(new PointerEventData(EventSystem.current));
				}
			}
		}

		private static List<Behaviour> LiveBehaviours()
		{
			List<Behaviour> behaviours = new List<Behaviour>();
			foreach (GameObject go in GameObject.SceneObjects()) {
				if (go.activeInHierarchy) {
					behaviours.AddRange(go.m_Components.OfType<Behaviour>());
				}
			}
			return behaviours;
		}

		private static void SendAll(List<Behaviour> behaviours, string message)
		{
			foreach (Behaviour b in behaviours) {
				if (b.isActiveAndEnabled && b.m_Started) {
					Send(b, message);
				}
			}
		}

		internal static MethodInfo FindMethod(Type type, string methodName, int parameterCount)
		{
			string key = type.FullName + ":" + methodName + ":" + parameterCount;
			MethodInfo found;
			if (!methods.TryGetValue(key, out found)) {
				for (Type t = type; t != null && found == null; t = t.BaseType) {
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition);
				}
				methods[key] = found;
			}
			return found;
		}

		internal static object Send(Behaviour target, string message)
		{
			MethodInfo method = FindMethod(target.GetType(), message, 0);
			if (method == null) {
				return null;
			}
			try {
				return method.Invoke(target, null);
			}
			catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (delay <= 0f && !inFrame) {
				obj.DestroyNow();
			}
			else {
				pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			}
		}

		internal static bool Cloning;

		internal static void ComponentAdded(Component component)
		{
			Behaviour b = component as Behaviour;
			if (b != null && !Cloning && component.gameObject.activeInHierarchy) {
				Activate(b);
			}
		}

		private static void Activate(Behaviour b)
		{
			if (!b.m_Awoken) {
				b.m_Awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled && !b.m_EnabledCalled && !b.m_Destroyed && b.gameObject.activeInHierarchy) {
				b.m_EnabledCalled = true;
				Send(b, "OnEnable");
			}
		}

		private static void Deactivate(Behaviour b)
		{
			if (b.m_EnabledCalled) {
				b.m_EnabledCalled = false;
				Send(b, "OnDisable");
			}
		}

		internal static void HierarchyChanged(GameObject go, bool wasActive)
		{
			if (Cloning || wasActive == go.activeInHierarchy) {
				return;
			}
			foreach (GameObject d in go.transform.Descendants().ToArray()) {
				foreach (Behaviour b in d.m_Components.OfType<Behaviour>().ToArray()) {
					if (wasActive) {
						Deactivate(b);
						MonoBehaviour mb = b as MonoBehaviour;
						if (mb != null) {
							mb.StopAllCoroutines();
						}
					}
					else if (d.activeInHierarchy) {
						Activate(b);
					}
				}
			}
		}

		internal static void ActivateTree(GameObject root)
		{
			if (!root.activeInHierarchy) {
				return;
			}
			foreach (GameObject d in root.transform.Descendants().ToArray()) {
				foreach (Behaviour b in d.m_Components.OfType<Behaviour>().ToArray()) {
					if (d.activeInHierarchy) {
						Activate(b);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.gameObject == null || !b.gameObject.activeInHierarchy || !b.m_Awoken) {
				return;
			}
			if (b.enabled) {
				Activate(b);
			}
			else {
				Deactivate(b);
			}
		}

		internal static void ComponentDestroyed(Component component, bool wasActive)
		{
			Behaviour b = component as Behaviour;
			if (b != null) {
				Deactivate(b);
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null) {
					mb.StopAllCoroutines();
				}
				if (b.m_Awoken) {
					Send(b, "OnDestroy");
				}
			}
			component.FinishDestroy();
		}
	}
}
