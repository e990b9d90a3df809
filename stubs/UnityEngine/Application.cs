// Stand-in for Unity's Application, Screen, SystemInfo, Handheld and PlayerPrefs (UnityEngine):
// scenes made of registered root prefabs, the data and persistent paths from settings, Android as
// the platform, and PlayerPrefs kept in a JSON file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

	public static class Application
	{
		#region Fields
		private static readonly Dictionary<string, string[]> s_scenes = new Dictionary<string, string[]>();
		private static string s_pendingLevel;
		private static string s_dataPath, s_persistentDataPath;

		public static string loadedLevelName = string.Empty;
		public static bool isLoadingLevel { get { return s_pendingLevel != null; } }
		/// <summary>Stand-in only: set by Quit, read by the host.</summary>
		public static bool quitRequested;
		#endregion

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void Quit() { quitRequested = true; }

		#region Paths
		/// <summary>GAME_DATA_PATH, else the nearest "src" folder holding "Resources" above the current or the program's directory.</summary>
		public static string dataPath
		{
			get
			{
				if (s_dataPath == null)
				{
					s_dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
					if (string.IsNullOrEmpty(s_dataPath)) s_dataPath = FindSrc(Directory.GetCurrentDirectory()) ?? FindSrc(AppContext.BaseDirectory) ?? Directory.GetCurrentDirectory();
				}
				return s_dataPath;
			}
		}

		private static string FindSrc(string dir)
		{
			for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
			{
				if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) return Path.Combine(d.FullName, "src");
			}
			return null;
		}

		/// <summary>GAME_PERSISTENT_PATH, else a folder under the system temp dir.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_persistentDataPath == null)
				{
					s_persistentDataPath = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
					if (string.IsNullOrEmpty(s_persistentDataPath)) s_persistentDataPath = Path.Combine(Path.GetTempPath(), "game-persistent");
					Directory.CreateDirectory(s_persistentDataPath);
				}
				return s_persistentDataPath;
			}
		}
		#endregion

		#region Scenes
		/// <summary>Stand-in only: the root prefabs (Resources paths) a scene is made of.</summary>
		public static void RegisterScene(string name, params string[] rootPrefabPaths) { s_scenes[name] = rootPrefabPaths; }

		/// <summary>Loads at the end of the current frame (at once when called outside a frame).</summary>
		public static void LoadLevel(string name)
		{
			s_pendingLevel = name;
			if (!EngineLoop.InFrame) LoadPending();
		}

		/// <summary>Replaces the scene's objects; false when no load is pending.</summary>
		internal static bool LoadPending()
		{
			string name = s_pendingLevel;
			if (name == null) return false;
			foreach (GameObject go in EngineLoop.RootObjects)
			{
				if (!go.m_dontDestroy) go.DestroyNow();
			}
			loadedLevelName = name;
			s_pendingLevel = null;
			string[] roots;
			if (!s_scenes.TryGetValue(name, out roots))
			{
				Debug.LogError("Level '" + name + "' is not registered");
				return true;
			}
			foreach (string path in roots)
			{
				GameObject prefab = Resources.Load<GameObject>(path);
				if (prefab == null) Debug.LogError("Scene prefab '" + path + "' is missing");
				else Object.Clone(prefab, null, prefab.name);
			}
			return true;
		}

		internal static void Reset()
		{
			s_scenes.Clear();
			s_pendingLevel = null;
			loadedLevelName = string.Empty;
			quitRequested = false;
			s_dataPath = s_persistentDataPath = null;
		}
		#endregion
	}

	public static class Screen
	{
		public static int width = 1280, height = 800;

		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	public static class SystemInfo
	{
		/// <summary>GAME_DEVICE_ID, else "device-0".</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
				return string.IsNullOrEmpty(id) ? "device-0" : id;
			}
		}
	}

	public static class Handheld
	{
		/// <summary>Nothing to shake here.</summary>
		public static void Vibrate() { }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> s_values;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		/// <summary>Read from the file at first use.</summary>
		private static Dictionary<string, object> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (var p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
						{
							s_values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetSingle() : p.Value.GetString();
						}
					}
				}
				return s_values;
			}
		}

		private static void Set(string key, object value)
		{
			Values[key] = value;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static float GetFloat(string key, float defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
	}
}
