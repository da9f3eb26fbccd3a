// Stand-in for Unity's coroutines and yield instructions: resumed by the engine loop after Update each frame.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Routine;
		private object m_Waiting;
		private int m_ResumeFrame;
		private float m_ResumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Routine = routine;
		}

		internal bool IsDone { get; private set; }

		internal void Stop()
		{
			IsDone = true;
			m_Owner.m_Coroutines.Remove(this);
		}

		internal bool IsReady()
		{
			object w = m_Waiting;
			if (Time.frameCount < m_ResumeFrame) {
				return false;
			}
			if (w is WaitForSeconds) {
				return Time.time >= m_ResumeTime;
			}
			if (w is Coroutine) {
				return ((Coroutine)w).IsDone;
			}
			if (w is CustomYieldInstruction) {
				return !((CustomYieldInstruction)w).keepWaiting;
			}
			if (w is AsyncOperation) {
				return ((AsyncOperation)w).isDone;
			}
			// WaitForFixedUpdate and WaitForEndOfFrame also land here, so they just resume on the
			// next frame's coroutine pass after Update, not after FixedUpdate or at the end of the
			// same frame as in Unity.
			return true;
		}

		internal void Resume()
		{
			if (IsDone) {
				return;
			}
			bool moved;
			try {
				moved = m_Routine.MoveNext();
			}
			catch (Exception e) {
				Debug.LogException(e);
				moved = false;
			}
			if (!moved) {
				Stop();
				return;
			}
			object current = m_Routine.Current;
			m_ResumeFrame = Time.frameCount + 1;
			if (current is WaitForSeconds) {
				m_ResumeTime = Time.time + ((WaitForSeconds)current).m_Seconds;
			}
			else if (current is IEnumerator && !(current is CustomYieldInstruction)) {
				Coroutine nested = new Coroutine(m_Owner, (IEnumerator)current);
				m_Owner.m_Coroutines.Add(nested);
				nested.Resume();
				current = nested;
			}
			m_Waiting = current;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public virtual bool isDone { get; internal set; } = true;
	}
}
