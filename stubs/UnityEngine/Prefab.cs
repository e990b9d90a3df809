// Stand-in for Unity's prefab assets (UnityEngine): builds an inert template GameObject tree from a
// .prefab JSON description (name, active, layer, tag, position/rotation/scale, components by class
// name with their fields, children), sets serialized fields by reflection, and gives unset
// serialized Component fields the prefab's component of that type or a blank child with one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Prefab
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		/// <summary>The template: not live, never awoken; Instantiate makes live copies.</summary>
		internal static GameObject Build(string file)
		{
			var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
			JsonElement json = JsonDocument.Parse(File.ReadAllText(file), options).RootElement;
			var fields = new List<KeyValuePair<Component, JsonElement>>();
			GameObject root = Node(json, null, Path.GetFileNameWithoutExtension(file), fields);
			var set = new HashSet<(object, string)>();
			foreach (var pair in fields)
			{
				foreach (JsonProperty p in pair.Value.EnumerateObject())
				{
					SetMember(pair.Key, p.Name, p.Value, root);
					set.Add((pair.Key, p.Name));
				}
			}
			FillUnset(root, set);
			return root;
		}

		#region Objects
		private static GameObject Node(JsonElement e, Transform parent, string defaultName, List<KeyValuePair<Component, JsonElement>> fields)
		{
			JsonElement v;
			GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : defaultName, true);
			if (e.TryGetProperty("active", out v)) go.m_activeSelf = v.GetBoolean();
			if (e.TryGetProperty("layer", out v)) go.layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayer(v.GetString());
			if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
			Transform t = go.transform;
			if (parent != null) t.SetParent(parent, false);
			if (e.TryGetProperty("position", out v)) t.localPosition = (Vector3)Convert(v, typeof(Vector3), null);
			if (e.TryGetProperty("rotation", out v)) t.localRotation = (Quaternion)Convert(v, typeof(Quaternion), null);
			if (e.TryGetProperty("scale", out v)) t.localScale = (Vector3)Convert(v, typeof(Vector3), null);
			if (e.TryGetProperty("components", out v))
			{
				foreach (JsonElement c in v.EnumerateArray())
				{
					Type type = FindType(c.GetProperty("type").GetString());
					Component component = type == typeof(Transform) ? t : go.AddComponentSilent(type);
					JsonElement f;
					if (c.TryGetProperty("fields", out f)) fields.Add(new KeyValuePair<Component, JsonElement>(component, f));
				}
				go.AddRequired();
			}
			if (e.TryGetProperty("children", out v))
			{
				foreach (JsonElement child in v.EnumerateArray()) Node(child, t, "GameObject", fields);
			}
			return go;
		}

		/// <summary>A class by name: the game assembly first, then UnityEngine, then the rest.</summary>
		private static Type FindType(string name)
		{
			Type type;
			if (s_types.TryGetValue(name, out type)) return type;
			foreach (Assembly a in new[] { Assembly.Load("Assembly-CSharp"), typeof(Object).Assembly })
			{
				type = a.GetType(name) ?? a.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
				if (type != null) break;
			}
			if (type == null) throw new TypeLoadException("Prefab component type not found: " + name);
			return s_types[name] = type;
		}

		/// <summary>Serialized Component fields the description left unset (an explicit null stays null):
		/// the prefab's component of that type (own object first), else a blank child named after the
		/// field carrying one.</summary>
		private static void FillUnset(GameObject root, HashSet<(object, string)> set)
		{
			var queue = new Queue<Component>(All(root));
			while (queue.Count > 0)
			{
				Component c = queue.Dequeue();
				foreach (FieldInfo f in Object.SerializedFields(c.GetType()))
				{
					// Unity leaves an unassigned serialized reference null when it loads a prefab.
					// This stub instead fills it with an existing or newly made component, and a
					// newly made one is queued so that its own empty fields are filled in turn.
					if (!typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract || f.GetValue(c) != null || set.Contains((c, f.Name))) continue;
					Component found = c.gameObject.GetComponent(f.FieldType) ?? All(root).FirstOrDefault(x => f.FieldType.IsInstanceOfType(x));
					if (found == null)
					{
						GameObject child = new GameObject(f.Name, true);
						child.transform.SetParent(c.transform, false);
						found = child.AddComponentSilent(f.FieldType);
						queue.Enqueue(found);
					}
					f.SetValue(c, found);
				}
			}
		}

		private static IEnumerable<Component> All(GameObject go)
		{
			return go.m_components.Concat(go.transform.m_children.SelectMany(t => All(t.gameObject))).ToArray();
		}
		#endregion

		#region Values
		private static void SetMember(object target, string name, JsonElement value, GameObject root)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(target, Convert(value, f.FieldType, root));
					return;
				}
				PropertyInfo p = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite)
				{
					p.SetValue(target, Convert(value, p.PropertyType, root));
					return;
				}
			}
			throw new MissingMemberException(target.GetType().Name, name);
		}

		private static object Convert(JsonElement v, Type type, GameObject root)
		{
			switch (v.ValueKind)
			{
				case JsonValueKind.Null:
					return null;
				case JsonValueKind.True:
				case JsonValueKind.False:
					return v.GetBoolean();
				case JsonValueKind.Number:
					return type.IsEnum ? Enum.ToObject(type, v.GetInt64()) : System.Convert.ChangeType(v.GetDecimal(), type);
				case JsonValueKind.String:
					return String(v.GetString(), type, root);
				case JsonValueKind.Object:
					object obj = Activator.CreateInstance(type, true);
					foreach (JsonProperty p in v.EnumerateObject()) SetMember(obj, p.Name, p.Value, root);
					return obj;
			}
			float[] n = v.EnumerateArray().Where(x => x.ValueKind == JsonValueKind.Number).Select(x => x.GetSingle()).ToArray();
			if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
			if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
			if (type == typeof(Vector4)) return new Vector4(n[0], n[1], n[2], n[3]);
			if (type == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
			if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
			JsonElement[] items = v.EnumerateArray().ToArray();
			if (type.IsArray)
			{
				Array a = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++) a.SetValue(Convert(items[i], type.GetElementType(), root), i);
				return a;
			}
			IList list = (IList)Activator.CreateInstance(type);
			foreach (JsonElement item in items) list.Add(Convert(item, type.GetGenericArguments()[0], root));
			return list;
		}

		/// <summary>"@path" (object under the root, "@" = root), "res:path" (an asset), enum names, text, numbers.</summary>
		private static object String(string s, Type type, GameObject root)
		{
			if (s.StartsWith("@") && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
			{
				Transform t = s == "@" ? root.transform : root.transform.Find(s.Substring(1));
				if (ReferenceEquals(t, null)) throw new ArgumentException("Prefab path not found: " + s + " under " + root.name);
				return type == typeof(GameObject) ? (object)t.gameObject : t.gameObject.GetComponent(type);
			}
			if (s.StartsWith("res:")) return Resources.Load(s.Substring(4), type);
			if (type.IsEnum) return Enum.Parse(type, s);
			return type == typeof(string) || type == typeof(object) ? s : System.Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
		}
		#endregion
	}
}
