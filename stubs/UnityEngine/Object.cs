// Stand-in for Unity's Object (UnityEngine): name, instance id, "destroyed equals null",
// Destroy / DontDestroyOnLoad, Instantiate as a deep copy of a GameObject tree (references inside
// the copy point into the copy) and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		#region Fields
		private static int s_nextId;
		private int m_id = ++s_nextId;
		private string m_name = string.Empty;
		internal bool m_destroyed;
		#endregion

		public virtual string name { get { return m_name; } set { m_name = value; } }

		#region Null semantics
		private static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return m_id; }
		#endregion

		#region Destroy
		/// <summary>Destroys at the end of the current frame (at once when called outside a frame).</summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			if (EngineLoop.InFrame) EngineLoop.s_pendingDestroy.Add(obj);
			else obj.DestroyNow();
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (!IsNull(obj)) obj.DestroyNow();
		}

		internal virtual void DestroyNow() { m_destroyed = true; }

		/// <summary>Keeps a root object across LoadLevel; on a child it does nothing (as in Unity).</summary>
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go == null) return;
			if (ReferenceEquals(go.transform.parent, null)) go.m_dontDestroy = true;
			else Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects: " + go.name);
		}
		#endregion

		#region Find
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectsOfType(typeof(T)).FirstOrDefault(); }

		/// <summary>Active live objects (and their enabled-or-not components) of the type.</summary>
		internal static Object[] FindObjectsOfType(Type type)
		{
			var result = new List<Object>();
			foreach (GameObject go in GameObject.s_all.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) result.Add(go);
				foreach (Component c in go.m_components)
				{
					if (type.IsInstanceOfType(c)) result.Add(c);
				}
			}
			return result.ToArray();
		}
		#endregion

		#region Instantiate
		/// <summary>A copy of a GameObject (or of a component's GameObject, giving the copy's component).</summary>
		public static Object Instantiate(Object original)
		{
			if (original is GameObject) return Clone((GameObject)original, null);
			Component c = (Component)original;
			var map = new Dictionary<object, object>();
			Clone(c.gameObject, map);
			return (Object)map[c];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		/// <summary>Deep copy of a tree: objects and components are created first, then serialized fields
		/// are copied with references inside the tree mapped to the copy; the copy is a live root.</summary>
		internal static GameObject Clone(GameObject source, Dictionary<object, object> map, string rootName = null)
		{
			map = map ?? new Dictionary<object, object>();
			GameObject root = CloneTree(source, null, map);
			root.name = rootName ?? source.name + "(Clone)";
			foreach (var pair in map.ToArray())
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			root.Activate();
			return root;
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name, false);
			go.m_activeSelf = source.m_activeSelf;
			go.layer = source.layer;
			go.tag = source.tag;
			map[source] = go;
			map[source.transform] = go.transform;
			Transform t = go.transform, s = source.transform;
			if (parent != null) t.SetParent(parent, false);
			t.localPosition = parent == null ? s.position : s.localPosition;
			t.localRotation = parent == null ? s.rotation : s.localRotation;
			t.localScale = s.localScale;
			foreach (Component c in source.m_components)
			{
				if (c is Transform) continue;
				map[c] = go.AddComponentSilent(c.GetType());
			}
			foreach (Transform child in s.m_children) CloneTree(child.gameObject, t, map);
			return go;
		}

		/// <summary>Public non-static fields and [SerializeField] ones of a type Unity serializes,
		/// declared anywhere up the hierarchy.</summary>
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !f.IsInitOnly && IsSerializable(f.FieldType)) yield return f;
				}
			}
		}

		private static bool IsSerializable(Type t)
		{
			if (t.IsArray) return IsSerializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Namespace == "UnityEngine")
				|| (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t));
		}

		private static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(source.GetType())) f.SetValue(target, CopyValue(f.GetValue(source), map));
		}

		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			Type type = value.GetType();
			if (value is Array)
			{
				Array a = (Array)value, copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList)
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(CopyValue(item, map));
				return list;
			}
			object obj = Activator.CreateInstance(type, true);
			CopyFields(value, obj, map);
			return obj;
		}
		#endregion
	}
}
