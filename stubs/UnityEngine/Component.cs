// Stand-in for the game engine (UnityEngine): Component, Behaviour and MonoBehaviour (the scripts'
// base class, with coroutines and Invoke).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;        // Awake has run (or the component needs none)
		internal bool m_enabled_live;  // OnEnable has run and OnDisable not yet
		internal bool m_started;
		internal int m_added_frame;
		internal long m_order;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.m_transform; } }

		public override string name
		{
			get { return !ReferenceEquals(m_gameObject, null) ? m_gameObject.name : base.name; }
			set { if (!ReferenceEquals(m_gameObject, null)) m_gameObject.name = value; else base.name = value; }
		}

		public string tag
		{
			get { return m_gameObject.tag; }
		}

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		/// <summary>Turning a script off or on while its object is active sends OnDisable/OnEnable.</summary>
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				Engine.enabled_changed(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator a_routine) { return Engine.start_coroutine(this, a_routine, null); }
		public Coroutine StartCoroutine(string a_method) { return Engine.start_coroutine_by_name(this, a_method, null, false); }
		public Coroutine StartCoroutine(string a_method, object a_value) { return Engine.start_coroutine_by_name(this, a_method, a_value, true); }

		public void StopAllCoroutines() { Engine.stop_all_coroutines(this); }

		/// <summary>Calls the method after a_time seconds of game (scaled) time.</summary>
		public void Invoke(string a_method, float a_time) { Engine.add_invoke(this, a_method, a_time, -1f); }
		public void InvokeRepeating(string a_method, float a_time, float a_repeatRate) { Engine.add_invoke(this, a_method, a_time, a_repeatRate); }
		public void CancelInvoke() { Engine.cancel_invoke(this, null); }
		public void CancelInvoke(string a_method) { Engine.cancel_invoke(this, a_method); }
	}

	/// <summary>What a running coroutine hands back; yielding it waits until the coroutine ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal bool m_done;
		internal int m_resume_frame;
		internal double m_resume_time = double.NegativeInfinity;
		internal Func<bool> m_wait_while;

		internal Coroutine() { }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float a_seconds) { m_seconds = a_seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly double m_until;

		public WaitForSecondsRealtime(float a_seconds) { m_until = Time.s_realtime + a_seconds; }

		public override bool keepWaiting { get { return Time.s_realtime < m_until - 1e-6; } }
	}
}
