// Stand-in for Unity's GameObject and Component (UnityEngine): name, tag, layer, active state with
// Awake/OnEnable/OnDisable, components, Find, and SendMessage by reflection (private methods too).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		#region Fields
		/// <summary>Every live (scene) object; prefab templates are not in it.</summary>
		internal static readonly List<GameObject> s_all = new List<GameObject>();

		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_template;
		internal bool m_dontDestroy;
		private Transform m_transform;

		public int layer;
		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws when a tag that is not defined
		/// in the tag manager is assigned.
		/// </summary>
		public string tag = "Untagged";
		#endregion

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { Activate(); }

		internal GameObject(string name, bool template)
		{
			this.name = name;
			m_template = template;
			if (!template) s_all.Add(this);
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }

		#region Active state
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_template || m_destroyed || !m_activeSelf) return false;
				Transform p = m_transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was && !activeInHierarchy) Deactivate();
			else if (!was) Activate();
		}

		/// <summary>Runs Awake (first time) and OnEnable over the tree if it is now active.</summary>
		internal void Activate()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && activeInHierarchy && !mb.m_destroyed) mb.OnActivated();
			}
			foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.Activate();
		}

		/// <summary>Runs OnDisable over the tree that was active and stops its coroutines.</summary>
		internal void Deactivate()
		{
			foreach (Component c in m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) mb.OnDeactivated();
			}
			foreach (Transform child in m_transform.m_children.ToArray())
			{
				if (child.gameObject.m_activeSelf) child.gameObject.Deactivate();
			}
		}
		#endregion

		#region Components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = AddComponentSilent(type);
			AddRequired();
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy) mb.OnActivated();
			return c;
		}

		/// <summary>Adds the components that [RequireComponent] asks for and that are missing.</summary>
		internal void AddRequired()
		{
			foreach (Component c in m_components.ToArray())
			{
				foreach (RequireComponent r in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
				{
					if (GetComponent(r.m_type) == null) AddComponentSilent(r.m_type);
				}
			}
		}

		/// <summary>Adds without running Awake/OnEnable (prefab building and cloning).</summary>
		internal Component AddComponentSilent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			if (!m_template && c is MonoBehaviour) MonoBehaviour.s_live.Add((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return m_components.FirstOrDefault(c => type.IsInstanceOfType(c)); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var result = new List<T>();
			Collect(result, includeInactive);
			return result.ToArray();
		}

		private void Collect<T>(List<T> result, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy && !m_template) return;
			foreach (Component c in m_components)
			{
				if (c is T) result.Add((T)(object)c);
			}
			foreach (Transform child in m_transform.m_children) child.gameObject.Collect(result, includeInactive);
		}
		#endregion

		#region Find
		/// <summary>An active live object by name, or by path ("a/b", "/root/b").</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in s_all)
			{
				if (go.activeInHierarchy && go.name == parts[parts.Length - 1] && MatchPath(go.m_transform, parts, name.StartsWith("/"))) return go;
			}
			return null;
		}

		private static bool MatchPath(Transform t, string[] parts, bool fromRoot)
		{
			for (int i = parts.Length - 2; i >= 0; i--)
			{
				t = t.parent;
				if (t == null || t.name != parts[i]) return false;
			}
			return !fromRoot || t.parent == null;
		}
		#endregion

		#region Messages
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		/// <summary>Calls the method on every MonoBehaviour of this active object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_destroyed) received |= mb.CallMessage(methodName, value, true);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			// The options argument is ignored: each object on the way up is sent the message with
			// DontRequireReceiver, so no error is logged when nothing receives it. Unity logs one
			// under RequireReceiver.
			for (Transform t = m_transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
		#endregion

		#region Destroy
		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			if (activeInHierarchy) Deactivate();
			DestroyTree();
			m_transform.SetParent(null, false);
		}

		private void DestroyTree()
		{
			foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.DestroyTree();
			foreach (Component c in m_components.ToArray()) c.Remove();
			m_destroyed = true;
			s_all.Remove(this);
		}
		#endregion
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		#region Components
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		#endregion

		#region Messages
		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
		#endregion

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			// Destroying a Transform here destroys its whole object, unlike Unity, which refuses
			// to destroy a Transform component, logs an error and leaves the object in place.
			if (this is Transform) { m_gameObject.DestroyNow(); return; }
			MonoBehaviour mb = this as MonoBehaviour;
			if (mb != null && m_gameObject.activeInHierarchy) mb.OnDeactivated();
			Remove();
		}

		/// <summary>Runs OnDestroy (if awoken) and detaches the component.</summary>
		internal virtual void Remove()
		{
			m_destroyed = true;
			m_gameObject.m_components.Remove(this);
		}
	}
}
