// Stand-in for NodeCanvas's state machines: states run their actions; a transition whose condition holds moves to its state.
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.StateMachines
{
	public class FSMState
	{
		public string name;
		public List<ActionTask> actions = new List<ActionTask>();
		public List<KeyValuePair<ConditionTask, string>> transitions = new List<KeyValuePair<ConditionTask, string>>();
	}

	public class FSM : Graph
	{
		public List<FSMState> states = new List<FSMState>();
		private FSMState current;

		/// <summary>
		/// NodeCanvas builds states as graph nodes linked by connections. These name-keyed helpers
		/// exist only in this stub, and the first state added is the one entered first.
		/// </summary>
		public FSMState AddState(string stateName, params ActionTask[] actions)
		{
			FSMState state = new FSMState { name = stateName, actions = actions.ToList() };
			states.Add(state);
			return state;
		}

		public void AddTransition(string from, string to, ConditionTask condition)
		{
			states.Find(s => s.name == from).transitions.Add(new KeyValuePair<ConditionTask, string>(condition, to));
		}

		public string currentStateName
		{
			get { return current == null ? null : current.name; }
		}

		internal override Graph Duplicate()
		{
			FSM copy = CreateInstance<FSM>();
			foreach (FSMState state in states) {
				FSMState stateCopy = copy.AddState(state.name, state.actions.Select(a => (ActionTask)a.Duplicate()).ToArray());
				stateCopy.transitions = state.transitions.Select(t => new KeyValuePair<ConditionTask, string>((ConditionTask)t.Key.Duplicate(), t.Value)).ToList();
			}
			return copy;
		}

		internal override void Tick(Component owner, IBlackboard board)
		{
			if (current == null) {
				current = states.FirstOrDefault();
				Enter(owner, board);
				return;
			}
			foreach (ActionTask action in current.actions.Where(a => a.isRunning).ToArray()) {
				action.ExecuteAction(owner, board);
			}
			foreach (KeyValuePair<ConditionTask, string> transition in current.transitions) {
				if (transition.Key.CheckCondition(owner, board)) {
					Stop();
					current = states.Find(s => s.name == transition.Value);
					Enter(owner, board);
					break;
				}
			}
		}

		private void Enter(Component owner, IBlackboard board)
		{
			if (current != null) {
				current.actions.ForEach(a => a.ExecuteAction(owner, board));
			}
		}

		internal override void Stop()
		{
			if (current != null) {
				current.actions.ForEach(a => a.EndAction());
			}
		}
	}

	public class FSMOwner : GraphOwner
	{
	}
}
