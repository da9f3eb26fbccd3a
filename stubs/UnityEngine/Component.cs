// Stand-in for Unity's Component, Behaviour, MonoBehaviour and ScriptableObject; the engine loop sends their messages.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		public override string name
		{
			get { return m_GameObject != null ? m_GameObject.name : base.name; }
			set {
				if (m_GameObject != null) {
					m_GameObject.name = value;
				}
				else {
					base.name = value;
				}
			}
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public bool CompareTag(string value)
		{
			return m_GameObject.CompareTag(value);
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return m_GameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_GameObject.GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return m_GameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_GameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return m_GameObject.GetComponentInParent<T>();
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed) {
				return;
			}
			// Destroying a Transform here destroys its whole GameObject, while Unity refuses to
			// destroy a Transform and logs an error instead.
			if (this is Transform) {
				m_GameObject.DestroyNow();
				return;
			}
			EngineLoop.ComponentDestroyed(this, m_GameObject.activeInHierarchy);
		}

		internal void FinishDestroy()
		{
			m_GameObject.m_Components.Remove(this);
			base.DestroyNow();
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] private bool m_Enabled = true;
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_EnabledCalled;

		public bool enabled
		{
			get { return m_Enabled; }
			set {
				if (m_Enabled != value) {
					m_Enabled = value;
					EngineLoop.EnabledChanged(this);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy && !m_Destroyed; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			m_Coroutines.Add(coroutine);
			coroutine.Resume();
			return coroutine;
		}

		public void StopCoroutine(Coroutine coroutine)
		{
			if (coroutine != null) {
				coroutine.Stop();
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_Coroutines.ToArray()) {
				c.Stop();
			}
		}

		public void Invoke(string methodName, float time)
		{
			StartCoroutine(InvokeLater(methodName, time));
		}

		private IEnumerator InvokeLater(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			EngineLoop.FindMethod(GetType(), methodName, 0).Invoke(this, null);
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			// Only constructs the instance; Unity's CreateInstance also sends the new
			// ScriptableObject its Awake and OnEnable messages, which this stub never does.
			return (T)Activator.CreateInstance(typeof(T), true);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type0, m_Type1, m_Type2;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent)
		{
			m_Type1 = requiredComponent2;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2)
		{
			m_Type2 = requiredComponent3;
		}
	}
}
