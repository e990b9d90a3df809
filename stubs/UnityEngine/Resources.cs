// Stand-in for Unity's Resources and its asset types (UnityEngine): Load/LoadAll over
// Application.dataPath/Resources. Text files are TextAssets, .prefab files prefab descriptions, and
// empty art/sound files (.png, .ogg) blank Texture/Sprite/AudioClip placeholders named after the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<(string, Type), Object> s_cache = new Dictionary<(string, Type), Object>();

		private static readonly string[] s_text = { ".json", ".txt", ".csv" };

		private static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

		#region Load
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		/// <summary>A Component type gives that component of the prefab at the path.</summary>
		public static Object Load(string path, Type type)
		{
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = Load<GameObject>(path);
				return prefab == null ? null : prefab.GetComponent(type);
			}
			string full = Path.Combine(Root, path);
			string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
			{
				if (Path.GetFileNameWithoutExtension(file) != name) continue;
				Object asset = Asset(file, type);
				if (asset != null) return asset;
			}
			return null;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

		/// <summary>The direct files of a folder sorted by name (or the one asset at that path).</summary>
		public static Object[] LoadAll(string path, Type type)
		{
			string full = Path.Combine(Root, path);
			if (!Directory.Exists(full))
			{
				Object one = Load(path, type);
				return one == null ? new Object[0] : new[] { one };
			}
			return Directory.GetFiles(full).OrderBy(f => f, StringComparer.Ordinal).Select(f => Asset(f, type)).Where(a => a != null).ToArray();
		}

		/// <summary>Nothing is unloaded: assets stay cached.</summary>
		public static void UnloadUnusedAssets() { }
		#endregion

		#region Assets
		/// <summary>The file's asset of the requested type (cached), or null if the file holds none.</summary>
		private static Object Asset(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			Type[] kinds = ext == ".prefab" ? new[] { typeof(GameObject) }
				: s_text.Contains(ext) ? new[] { typeof(TextAsset) }
				: ext == ".png" ? new[] { typeof(Texture), typeof(Sprite) }
				: ext == ".ogg" ? new[] { typeof(AudioClip) }
				: new Type[0];
			Type kind = kinds.FirstOrDefault(k => type.IsAssignableFrom(k));
			if (kind == null) return null;
			Object asset;
			if (s_cache.TryGetValue((file, kind), out asset)) return asset;
			if (kind == typeof(GameObject)) asset = Prefab.Build(file);
			else if (kind == typeof(TextAsset)) asset = new TextAsset(File.ReadAllText(file));
			else asset = (Object)Activator.CreateInstance(kind, true);
			if (kind != typeof(GameObject)) asset.name = Path.GetFileNameWithoutExtension(file);
			s_cache[(file, kind)] = asset;
			return asset;
		}
		#endregion
	}

	public class TextAsset : Object
	{
		private readonly string m_text;

		internal TextAsset(string text) { m_text = text; }

		public string text { get { return m_text; } }
	}

	public class Texture : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	/// <summary>Shader properties the code sets and reads back.</summary>
	public class Material : Object
	{
		private readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();

		public bool HasProperty(string name) { return m_properties.ContainsKey(name); }
		public float GetFloat(string name) { object v; return m_properties.TryGetValue(name, out v) && v is float ? (float)v : 0; }
		public void SetFloat(string name, float value) { m_properties[name] = value; }
		public Color GetColor(string name) { object v; return m_properties.TryGetValue(name, out v) && v is Color ? (Color)v : Color.clear; }
		public void SetColor(string name, Color value) { m_properties[name] = value; }
	}
}
