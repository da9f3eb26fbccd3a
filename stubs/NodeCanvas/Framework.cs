// Stand-in for NodeCanvas's framework (a paid editor asset): blackboards, bound parameters and the action and condition tasks.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace NodeCanvas.Framework
{
	/// <summary>
	/// This stub has only these four values, while NodeCanvas's Status enum also has Error and
	/// Optional.
	/// </summary>
	public enum Status { Failure = 0, Success = 1, Running = 2, Resting = 3 }

	[Serializable]
	public class Variable
	{
		public string name;
		public object value;
	}

	public interface IBlackboard
	{
		Variable SetValue(string varName, object value);
		T GetValue<T>(string varName);
	}

	// Blackboard variables by name; kept in a list so that Instantiate copies them with the object.
	public class Blackboard : MonoBehaviour, IBlackboard
	{
		public List<Variable> variables = new List<Variable>();

		public Variable SetValue(string varName, object value)
		{
			Variable variable = variables.Find(v => v.name == varName);
			if (variable == null) {
				variable = new Variable { name = varName };
				variables.Add(variable);
			}
			variable.value = value;
			return variable;
		}

		public T GetValue<T>(string varName)
		{
			Variable variable = variables.Find(v => v.name == varName);
			return variable != null && variable.value is T ? (T)variable.value : default(T);
		}
	}

	public abstract class BBParameter
	{
		// The blackboard variable this parameter reads and writes; a plain value when empty.
		public string name;
		internal IBlackboard bb;

		internal bool IsBound
		{
			get { return !string.IsNullOrEmpty(name) && bb != null; }
		}
	}

	[Serializable]
	public class BBParameter<T> : BBParameter
	{
		[SerializeField] private T _value;

		public BBParameter()
		{
		}

		public BBParameter(T value)
		{
			_value = value;
		}

		public T value
		{
			get { return IsBound ? bb.GetValue<T>(name) : _value; }
			set {
				if (IsBound) {
					bb.SetValue(name, value);
				}
				else {
					_value = value;
				}
			}
		}

		public bool isNull
		{
			get {
				object v = value;
				return v == null || (v is UnityEngine.Object && (UnityEngine.Object)v == null);
			}
		}

		public static implicit operator BBParameter<T>(T value)
		{
			return new BBParameter<T>(value);
		}

		public override string ToString()
		{
			return !string.IsNullOrEmpty(name) ? "$" + name : (isNull ? "NULL" : value.ToString());
		}
	}

	public abstract class Task
	{
		public Component agent { get; private set; }
		public IBlackboard blackboard { get; private set; }

		protected virtual string info
		{
			get { return GetType().Name; }
		}

		internal void Bind(Component owner, IBlackboard board)
		{
			agent = owner;
			blackboard = board;
			for (Type t = GetType(); t != typeof(Task); t = t.BaseType) {
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					BBParameter parameter = field.GetValue(this) as BBParameter;
					if (parameter != null) {
						parameter.bb = board;
					}
				}
			}
		}

		// A copy for one running graph: the task and its parameters are its own.
		internal Task Duplicate()
		{
			Task copy = (Task)MemberwiseClone();
			for (Type t = GetType(); t != typeof(Task); t = t.BaseType) {
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					BBParameter parameter = field.GetValue(this) as BBParameter;
					if (parameter != null) {
						field.SetValue(copy, typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(parameter, null));
					}
				}
			}
			return copy;
		}
	}

	public abstract class ActionTask : Task
	{
		private Status status = Status.Resting;

		public bool isRunning
		{
			get { return status == Status.Running; }
		}

		// OnExecute on the first tick, then OnUpdate every tick until EndAction.
		public Status ExecuteAction(Component owner, IBlackboard board)
		{
			if (status != Status.Running) {
				Bind(owner, board);
				status = Status.Running;
				OnExecute();
			}
			else {
				OnUpdate();
			}
			return status;
		}

		public void EndAction(bool success)
		{
			if (status == Status.Running) {
				status = success ? Status.Success : Status.Failure;
			}
		}

		/// <summary>
		/// NodeCanvas's public parameterless EndAction ends the action as a success, like
		/// EndAction(true). This stub's internal one instead drops the action back to Resting and
		/// calls OnStop, so a tree or state machine can reset it.
		/// </summary>
		internal void EndAction()
		{
			if (status == Status.Running) {
				status = Status.Resting;
				OnStop();
			}
			status = Status.Resting;
		}

		protected virtual void OnExecute()
		{
		}

		protected virtual void OnUpdate()
		{
		}

		protected virtual void OnStop()
		{
		}
	}

	/// <summary>
	/// This stub has no invert switch, unlike NodeCanvas's ConditionTask, which can flip the result
	/// of OnCheck.
	/// </summary>
	public abstract class ConditionTask : Task
	{
		public bool CheckCondition(Component owner, IBlackboard board)
		{
			Bind(owner, board);
			return OnCheck();
		}

		protected virtual bool OnCheck()
		{
			return true;
		}
	}

	// A graph asset: whoever builds the owner gives it its tasks; each running owner ticks its own copy.
	public abstract class Graph : ScriptableObject
	{
		internal abstract Graph Duplicate();
		internal abstract void Tick(Component owner, IBlackboard board);
		internal abstract void Stop();
	}

	public abstract class GraphOwner : MonoBehaviour
	{
		public enum EnableAction { EnableBehaviour, DoNothing }

		public EnableAction enableAction = EnableAction.EnableBehaviour;
		public Graph graph;
		private Graph running;

		public IBlackboard blackboard
		{
			get
			{
				Blackboard found = GetComponent<Blackboard>();
				if (found == null) {
					found = gameObject.AddComponent<Blackboard>();
				}
				return found;
			}
		}

		public bool isRunning { get; private set; }
		public bool isPaused { get; private set; }

		// Starts the graph, or resumes it where it was paused.
		public void StartBehaviour()
		{
			if (running == null && graph != null) {
				running = graph.Duplicate();
			}
			isRunning = running != null;
			isPaused = false;
		}

		public void StopBehaviour()
		{
			if (running != null) {
				running.Stop();
			}
			running = null;
			isRunning = false;
			isPaused = false;
		}

		public void PauseBehaviour()
		{
			if (isRunning) {
				isRunning = false;
				isPaused = true;
			}
		}

		protected void OnEnable()
		{
			if (enableAction == EnableAction.EnableBehaviour) {
				StartBehaviour();
			}
		}

		protected void OnDisable()
		{
			StopBehaviour();
		}

		protected void Update()
		{
			if (isRunning) {
				running.Tick(this, blackboard);
			}
		}
	}
}

namespace ParadoxNotion.Design
{
	[AttributeUsage(AttributeTargets.Class)]
	public class CategoryAttribute : Attribute
	{
		/// <summary>
		/// The category argument is dropped in this stub, unlike ParadoxNotion's attribute, which
		/// keeps it in its category field.
		/// </summary>
		public CategoryAttribute(string category) { }
	}
}
