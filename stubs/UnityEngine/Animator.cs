// Stand-in for Unity's Animator, AnimatorStateInfo, StateMachineBehaviour and AnimationEvent: per-layer states whose time grows; Play acts next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_Path;

		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }

		// The state's own name or its path ("Attack.Combo1").
		public bool IsName(string name)
		{
			return m_Path != null && (name == m_Path || name == Animator.ShortName(m_Path));
		}
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
	}

	public class AnimationEvent
	{
		public string functionName = string.Empty;
	}

	public class Animator : Behaviour
	{
		private class Layer
		{
			public string Path;
			public int Hash;
			public float Time;
			public bool HasPending;
			public string PendingPath;
			public int PendingHash;
			public float PendingNormalizedTime;
		}

		// Stand-in: behaviours and the state or state machine each one sits on (null: every state).
		[SerializeField] private List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();
		[SerializeField] private List<string> m_BehaviourMachines = new List<string>();
		[SerializeField] private List<string> m_StateNames = new List<string>();
		[SerializeField] private List<float> m_StateLengths = new List<float>();
		// Stand-in for the controller's entry state, its exit-time transitions and its clips' events.
		[SerializeField] private string m_DefaultState;
		[SerializeField] private List<string> m_ExitFrom = new List<string>();
		[SerializeField] private List<string> m_ExitTo = new List<string>();
		[SerializeField] private List<string> m_EventStates = new List<string>();
		[SerializeField] private List<float> m_EventTimes = new List<float>();
		[SerializeField] private List<string> m_EventFunctions = new List<string>();
		private List<StateMachineBehaviour> m_Instances;
		private Dictionary<int, Layer> m_Layers;

		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int bit = 0; bit < 8; bit++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			return (int)~crc;
		}

		internal static string ShortName(string path)
		{
			return path.Substring(path.LastIndexOf('.') + 1);
		}

		private static string MachineOf(string path)
		{
			int dot = path == null ? -1 : path.LastIndexOf('.');
			return dot < 0 ? string.Empty : path.Substring(0, dot);
		}

		// Stand-in: the state's length in seconds (one second when not set).
		public void SetStateLength(string stateName, float seconds)
		{
			int index = m_StateNames.IndexOf(stateName);
			if (index < 0)
			{
				m_StateNames.Add(stateName);
				m_StateLengths.Add(seconds);
			}
			else
			{
				m_StateLengths[index] = seconds;
			}
		}

		// Stand-in for the behaviours a controller asset puts on its states: stateOrMachine names a state or a
		// state machine ("Attack" holds "Attack.Combo1"); null puts it on every state.
		public T AddBehaviour<T>(string stateOrMachine = null) where T : StateMachineBehaviour
		{
			T behaviour = ScriptableObject.CreateInstance<T>();
			Behaviours();
			m_Behaviours.Add(behaviour);
			m_BehaviourMachines.Add(stateOrMachine);
			m_Instances.Add(behaviour);
			return behaviour;
		}

		// Stand-in: the state a layer starts in, and goes back to after the Animator was deactivated.
		public void SetDefaultState(string stateName)
		{
			m_DefaultState = stateName;
		}

		// Stand-in for a transition with exit time: a state of fromStateOrMachine that has played to its end goes to toState.
		public void AddExitTransition(string fromStateOrMachine, string toState)
		{
			m_ExitFrom.Add(fromStateOrMachine);
			m_ExitTo.Add(toState);
		}

		// Stand-in for an event on the state's clip: at that normalized time the function is called on the object's
		// behaviours, with the AnimationEvent when it takes one, as Unity does.
		public void AddEvent(string stateName, float normalizedTime, string functionName)
		{
			m_EventStates.Add(stateName);
			m_EventTimes.Add(normalizedTime);
			m_EventFunctions.Add(functionName);
		}

		public T GetBehaviour<T>() where T : StateMachineBehaviour
		{
			foreach (StateMachineBehaviour behaviour in Behaviours())
			{
				if (behaviour is T)
				{
					return (T)behaviour;
				}
			}
			return null;
		}

		// A copy made by Instantiate gets behaviours of its own, as each Animator does in Unity.
		private List<StateMachineBehaviour> Behaviours()
		{
			if (m_Instances == null)
			{
				m_Instances = new List<StateMachineBehaviour>();
			}
			while (m_Instances.Count < m_Behaviours.Count)
			{
				m_Instances.Add((StateMachineBehaviour)Activator.CreateInstance(m_Behaviours[m_Instances.Count].GetType(), true));
			}
			return m_Instances;
		}

		private Layer GetLayer(int layerIndex)
		{
			if (m_Layers == null)
			{
				m_Layers = new Dictionary<int, Layer>();
			}
			Layer layer;
			if (!m_Layers.TryGetValue(layerIndex, out layer))
			{
				layer = new Layer();
				m_Layers[layerIndex] = layer;
			}
			return layer;
		}

		private float LengthOf(string path)
		{
			if (path == null)
			{
				return 1f;
			}
			int index = m_StateNames.IndexOf(path);
			if (index < 0)
			{
				index = m_StateNames.IndexOf(ShortName(path));
			}
			return index < 0 ? 1f : m_StateLengths[index];
		}

		private string NameOfHash(int hash)
		{
			foreach (string name in m_StateNames)
			{
				if (StringToHash(name) == hash)
				{
					return name;
				}
			}
			return null;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(stateName, StringToHash(stateName), layer, normalizedTime);
		}

		private void Play(string path, int hash, int layerIndex, float normalizedTime)
		{
			Layer layer = GetLayer(layerIndex < 0 ? 0 : layerIndex);
			layer.HasPending = true;
			layer.PendingPath = path;
			layer.PendingHash = hash;
			layer.PendingNormalizedTime = normalizedTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Layer layer = GetLayer(layerIndex);
			float length = LengthOf(layer.Path);
			AnimatorStateInfo info = new AnimatorStateInfo();
			if (layer.Hash != 0)
			{
				info.m_Path = layer.Path;
				info.length = length;
				info.normalizedTime = length > 0f ? layer.Time / length : 1f;
			}
			return info;
		}

		// Stand-in: the engine loop steps animators after Update and the coroutines, as Unity does.
		internal void Evaluate()
		{
			if (m_DefaultState != null && GetLayer(0).Hash == 0 && !GetLayer(0).HasPending)
			{
				Play(m_DefaultState, 0, 0f);
			}
			if (m_Layers == null)
			{
				return;
			}
			foreach (KeyValuePair<int, Layer> entry in new List<KeyValuePair<int, Layer>>(m_Layers))
			{
				Layer layer = entry.Value;
				if (!layer.HasPending)
				{
					float before = layer.Time;
					layer.Time += Time.deltaTime;
					if (layer.Hash != 0)
					{
						AfterTime(entry.Key, layer, before);
					}
					continue;
				}
				layer.HasPending = false;
				bool sameState = layer.Hash == layer.PendingHash;
				// With no time given, the state playing now goes on and another one starts at its beginning.
				if (sameState && float.IsNegativeInfinity(layer.PendingNormalizedTime))
				{
					layer.Time += Time.deltaTime;
					continue;
				}
				float start = float.IsNegativeInfinity(layer.PendingNormalizedTime) ? 0f : layer.PendingNormalizedTime;
				if (sameState)
				{
					layer.Time = start * LengthOf(layer.Path);
					continue;
				}
				ChangeState(entry.Key, layer, start);
				FireEvents(layer, -1f);
			}
		}

		// Fires the clip events passed since the given time, then takes an exit transition once the state has ended.
		private void AfterTime(int layerIndex, Layer layer, float before)
		{
			FireEvents(layer, before);
			float length = LengthOf(layer.Path);
			if (layer.HasPending || (length > 0f && layer.Time < length))
			{
				return;
			}
			for (int i = 0; i < m_ExitFrom.Count; i++)
			{
				if (Holds(m_ExitFrom[i], layer.Path))
				{
					layer.PendingPath = m_ExitTo[i];
					layer.PendingHash = StringToHash(m_ExitTo[i]);
					ChangeState(layerIndex, layer, 0f);
					FireEvents(layer, -1f);
					return;
				}
			}
		}

		private void FireEvents(Layer layer, float before)
		{
			float length = LengthOf(layer.Path);
			string path = layer.Path;
			for (int i = 0; i < m_EventStates.Count && layer.Path == path; i++)
			{
				float at = m_EventTimes[i] * length;
				if ((m_EventStates[i] == path || m_EventStates[i] == ShortName(path)) && before < at && at <= layer.Time)
				{
					AnimationEvent animationEvent = new AnimationEvent();
					animationEvent.functionName = m_EventFunctions[i];
					foreach (Behaviour behaviour in gameObject.GetComponents<Behaviour>())
					{
						System.Reflection.MethodInfo method = EngineLoop.FindMethod(behaviour.GetType(), animationEvent.functionName, 1) ?? EngineLoop.FindMethod(behaviour.GetType(), animationEvent.functionName, 0);
						if (method != null && behaviour.isActiveAndEnabled)
						{
							method.Invoke(behaviour, method.GetParameters().Length == 1 ? new object[] { animationEvent } : null);
						}
					}
				}
			}
		}

		private void ChangeState(int layerIndex, Layer layer, float normalizedTime)
		{
			List<StateMachineBehaviour> behaviours = Behaviours();
			string oldPath = layer.Path;
			layer.Path = layer.PendingPath;
			layer.Hash = layer.PendingHash;
			layer.Time = normalizedTime * LengthOf(layer.Path);
			// Each state machine that held the old state and does not hold the new one is left.
			string newMachine = MachineOf(layer.Path);
			for (string machine = MachineOf(oldPath); machine.Length > 0; machine = MachineOf(machine))
			{
				if (newMachine == machine || newMachine.StartsWith(machine + "."))
				{
					break;
				}
				for (int i = 0; i < behaviours.Count; i++)
				{
					if (Holds(m_BehaviourMachines[i], machine))
					{
						behaviours[i].OnStateMachineExit(this, StringToHash(machine));
					}
				}
			}
			AnimatorStateInfo newInfo = GetCurrentAnimatorStateInfo(layerIndex);
			for (int i = 0; i < behaviours.Count; i++)
			{
				if (Holds(m_BehaviourMachines[i], layer.Path))
				{
					behaviours[i].OnStateEnter(this, newInfo, layerIndex);
				}
			}
		}

		// Whether the behaviour's place (a state or a state machine) is or holds the given state or machine.
		private static bool Holds(string place, string path)
		{
			return place == null || (path != null && (path == place || path.StartsWith(place + ".")));
		}

		// Unity puts a deactivated Animator back to its entry.
		private void OnDisable()
		{
			m_Layers = null;
		}
	}
}
