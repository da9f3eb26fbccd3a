// Stand-in for Unity's Animator, AnimatorStateInfo, StateMachineBehaviour and AnimationEvent: per-layer states whose time grows; Play acts next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_Path;

		public int fullPathHash { get; internal set; }
		public int shortNameHash { get; internal set; }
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
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
	}

	public class AnimationEvent
	{
		public string functionName = string.Empty;
		public string stringParameter = string.Empty;
		public float floatParameter;
		public int intParameter;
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

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(NameOfHash(stateNameHash), stateNameHash, layer, normalizedTime);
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
				info.fullPathHash = layer.Hash;
				info.shortNameHash = layer.Path != null ? StringToHash(ShortName(layer.Path)) : layer.Hash;
				info.length = length;
				info.normalizedTime = length > 0f ? layer.Time / length : 1f;
			}
			return info;
		}

		private void Update()
		{
			if (m_Layers == null)
			{
				return;
			}
			foreach (KeyValuePair<int, Layer> entry in new List<KeyValuePair<int, Layer>>(m_Layers))
			{
				Layer layer = entry.Value;
				if (!layer.HasPending)
				{
					layer.Time += Time.deltaTime;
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
			}
		}

		private void ChangeState(int layerIndex, Layer layer, float normalizedTime)
		{
			List<StateMachineBehaviour> behaviours = Behaviours();
			string oldPath = layer.Path;
			if (layer.Hash != 0)
			{
				AnimatorStateInfo oldInfo = GetCurrentAnimatorStateInfo(layerIndex);
				for (int i = 0; i < behaviours.Count; i++)
				{
					if (Holds(m_BehaviourMachines[i], oldPath))
					{
						behaviours[i].OnStateExit(this, oldInfo, layerIndex);
					}
				}
			}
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
