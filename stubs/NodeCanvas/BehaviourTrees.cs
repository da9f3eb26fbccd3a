// Stand-in for NodeCanvas's behaviour trees: action, condition, sequencer and selector nodes, ticked from the root each frame.
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.BehaviourTrees
{
	public abstract class BTNode
	{
		internal abstract Status Execute(Component owner, IBlackboard board);
		internal abstract BTNode Duplicate();
		internal abstract void Reset();
	}

	public class ActionNode : BTNode
	{
		public ActionTask action;

		public ActionNode(ActionTask action)
		{
			this.action = action;
		}

		internal override Status Execute(Component owner, IBlackboard board)
		{
			return action.ExecuteAction(owner, board);
		}

		internal override BTNode Duplicate()
		{
			return new ActionNode((ActionTask)action.Duplicate());
		}

		internal override void Reset()
		{
			action.EndAction();
		}
	}

	public class ConditionNode : BTNode
	{
		public ConditionTask condition;

		public ConditionNode(ConditionTask condition)
		{
			this.condition = condition;
		}

		internal override Status Execute(Component owner, IBlackboard board)
		{
			return condition.CheckCondition(owner, board) ? Status.Success : Status.Failure;
		}

		internal override BTNode Duplicate()
		{
			return new ConditionNode((ConditionTask)condition.Duplicate());
		}

		internal override void Reset()
		{
		}
	}

	// Runs its children in order; a sequencer stops at the first failure, a selector at the first success.
	public abstract class Composite : BTNode
	{
		public List<BTNode> children;
		private int current;

		protected Composite(BTNode[] children)
		{
			this.children = children.ToList();
		}

		protected abstract Status StopOn { get; }

		internal override Status Execute(Component owner, IBlackboard board)
		{
			for (; current < children.Count; current++) {
				Status status = children[current].Execute(owner, board);
				if (status == Status.Running || status == StopOn) {
					return status;
				}
			}
			return StopOn == Status.Failure ? Status.Success : Status.Failure;
		}

		internal override void Reset()
		{
			current = 0;
			children.ForEach(c => c.Reset());
		}
	}

	/// <summary>
	/// This stub has no dynamic or random options, unlike NodeCanvas's Sequencer and Selector,
	/// which offer both.
	/// </summary>
	public class Sequencer : Composite
	{
		public Sequencer(params BTNode[] children) : base(children)
		{
		}

		protected override Status StopOn
		{
			get { return Status.Failure; }
		}

		internal override BTNode Duplicate()
		{
			return new Sequencer(children.Select(c => c.Duplicate()).ToArray());
		}
	}

	public class Selector : Composite
	{
		public Selector(params BTNode[] children) : base(children)
		{
		}

		protected override Status StopOn
		{
			get { return Status.Success; }
		}

		internal override BTNode Duplicate()
		{
			return new Selector(children.Select(c => c.Duplicate()).ToArray());
		}
	}

	// The tree repeats from its root once the root ends.
	public class BehaviourTree : Graph
	{
		public BTNode primeNode;

		internal override Graph Duplicate()
		{
			BehaviourTree copy = CreateInstance<BehaviourTree>();
			copy.primeNode = primeNode.Duplicate();
			return copy;
		}

		/// <summary>
		/// This stub has no repeat switch or update interval, unlike NodeCanvas's BehaviourTree,
		/// which has both.
		/// </summary>
		internal override void Tick(Component owner, IBlackboard board)
		{
			if (primeNode.Execute(owner, board) != Status.Running) {
				primeNode.Reset();
			}
		}

		internal override void Stop()
		{
			primeNode.Reset();
		}
	}

	public class BehaviourTreeOwner : GraphOwner
	{
	}
}
