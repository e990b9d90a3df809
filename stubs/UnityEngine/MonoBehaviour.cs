// Stand-in for Unity's Behaviour and MonoBehaviour (UnityEngine): enabled state, the messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, ...) called by reflection at any
// access level, coroutines and Invoke / InvokeRepeating on the simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		[SerializeField] private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb == null || !gameObject.activeInHierarchy || !mb.m_awoken) return;
				if (value) mb.Call("OnEnable");
				else mb.Call("OnDisable");
			}
		}

		internal bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	/// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal string m_methodName;
		internal IEnumerator m_routine;
		internal int m_frame = -1;
		internal object m_wait;
		internal double m_resumeTime;
		internal bool m_done;

		/// <summary>Runs until the next wait that is not over yet (at most once a frame).</summary>
		internal void Step()
		{
			m_frame = Time.frameCount;
			while (!m_done)
			{
				if (!Ready()) return;
				m_wait = null;
				IEnumerator top = m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
					m_stack.Clear();
				}
				if (!more)
				{
					if (m_stack.Count > 0) m_stack.Pop();
					if (m_stack.Count == 0) m_done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { m_stack.Push((IEnumerator)y); continue; }
				m_wait = y;
				if (y is WaitForSeconds) m_resumeTime = Time.s_time + ((WaitForSeconds)y).m_seconds;
				return;
			}
		}

		/// <summary>Whether the current wait is over (called from the frame loop, except for the first step).</summary>
		private bool Ready()
		{
			if (m_wait is WaitForSeconds) return Time.s_time >= m_resumeTime - 1e-6;
			if (m_wait is WWW) { ((WWW)m_wait).WaitDone(); return true; }
			if (m_wait is Coroutine) return ((Coroutine)m_wait).m_done;
			return true;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		#region Fields
		/// <summary>Every live (scene) MonoBehaviour, in creation order.</summary>
		internal static readonly List<MonoBehaviour> s_live = new List<MonoBehaviour>();
		private static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();

		internal bool m_awoken;
		internal bool m_started;
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
		internal readonly List<Invocation> m_invokes = new List<Invocation>();

		internal class Invocation
		{
			public string m_name;
			public double m_time;
			public float m_rate;
		}
		#endregion

		#region Messages
		/// <summary>Methods of that name on the type and its bases (most derived first), any access level.</summary>
		private static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] found;
			if (!s_methods.TryGetValue((type, name), out found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract && !m.ContainsGenericParameters));
				}
				s_methods[(type, name)] = found = list.ToArray();
			}
			return found;
		}

		/// <summary>Calls the message if the type has it; a returned IEnumerator runs as a coroutine.</summary>
		internal bool CallMessage(string name, object value, bool hasValue)
		{
			foreach (MethodInfo m in Methods(GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && !(value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) continue;
				if (ps.Length == 1 && !hasValue) continue;
				object result = null;
				try
				{
					result = m.Invoke(this, ps.Length == 1 ? new[] { value } : null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
				if (result is IEnumerator) StartCoroutine((IEnumerator)result);
				return true;
			}
			return false;
		}

		internal void Call(string name) { CallMessage(name, null, false); }

		/// <summary>The object became active in the hierarchy: Awake the first time, then OnEnable.</summary>
		internal void OnActivated()
		{
			if (!m_awoken)
			{
				m_awoken = true;
				Call("Awake");
			}
			if (enabled && gameObject.activeInHierarchy && !m_destroyed) Call("OnEnable");
		}

		internal void OnDeactivated()
		{
			StopAllCoroutines();
			if (enabled && m_awoken) Call("OnDisable");
		}

		internal override void Remove()
		{
			if (m_awoken) Call("OnDestroy");
			StopAllCoroutines();
			m_invokes.Clear();
			s_live.Remove(this);
			base.Remove();
		}
		#endregion

		#region Coroutines
		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Methods(GetType(), methodName).First(x => x.GetParameters().Length == 0);
			return StartCoroutine((IEnumerator)m.Invoke(this, null), methodName);
		}

		/// <summary>Runs the first part at once; an inactive object starts nothing (as in Unity).</summary>
		private Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_methodName = methodName, m_routine = routine };
			c.m_stack.Push(routine);
			m_coroutines.Add(c);
			c.Step();
			if (c.m_done) m_coroutines.Remove(c);
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in m_coroutines.Where(x => x.m_methodName == methodName).ToArray()) Stop(c);
		}

		/// <summary>Stops the coroutine started with that very enumerator (a new one stops nothing).</summary>
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in m_coroutines.Where(x => x.m_routine == routine).ToArray()) Stop(c);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_coroutines.ToArray()) Stop(c);
		}

		private void Stop(Coroutine c)
		{
			c.m_done = true;
			m_coroutines.Remove(c);
		}
		#endregion

		#region Invoke
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			m_invokes.Add(new Invocation { m_name = methodName, m_time = Time.s_time + time, m_rate = repeatRate });
		}

		public void CancelInvoke(string methodName) { m_invokes.RemoveAll(i => i.m_name == methodName); }
		#endregion

		#region Frame loop
		/// <summary>Steps the coroutines and invokes that are due (called once a frame after Update).</summary>
		internal void Tick()
		{
			foreach (Coroutine c in m_coroutines.ToArray())
			{
				if (m_destroyed || !gameObject.activeInHierarchy) break;
				if (c.m_frame == Time.frameCount) continue;
				c.Step();
				if (c.m_done) m_coroutines.Remove(c);
			}
			foreach (Invocation i in m_invokes.ToArray())
			{
				if (m_destroyed || Time.s_time < i.m_time - 1e-6 || !m_invokes.Contains(i)) continue;
				if (i.m_rate < 0) m_invokes.Remove(i);
				else i.m_time += i.m_rate > 0 ? i.m_rate : Time.s_step;
				Call(i.m_name);
			}
		}
		#endregion
	}
}
