// Stand-in for the Unity player's frame loop, Time and Input (UnityEngine). EngineLoop is
// stand-in-only API for the host and the tests: it runs frames on a simulated clock (no sleeping)
// and feeds keys and the mouse.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<Object> s_pendingDestroy = new List<Object>();
		internal static bool InFrame { get; private set; }

		/// <summary>Unscaled seconds one frame lasts (1/30).</summary>
		public static float FrameTime { get { return Time.s_step; } }

		/// <summary>One frame: Start, the host's touch (input, handled after Start as UICamera does in its
		/// Update, then Start for what it showed), physics, Update, coroutines and invokes, LateUpdate,
		/// destroys, a pending scene load.</summary>
		public static void Frame(Action input = null)
		{
			InFrame = true;
			try
			{
				Time.Advance();
				Input.Advance();
				StartNew();
				if (input != null)
				{
					input();
					StartNew();
				}
				Physics.Step(Time.deltaTime);
				Each(mb => mb.Call("Update"));
				foreach (MonoBehaviour mb in MonoBehaviour.s_live.ToArray()) mb.Tick();
				Each(mb => mb.Call("LateUpdate"));
				do
				{
					while (s_pendingDestroy.Count > 0)
					{
						Object o = s_pendingDestroy[0];
						s_pendingDestroy.RemoveAt(0);
						o.DestroyNow();
					}
				}
				while (Application.LoadPending());
			}
			finally
			{
				InFrame = false;
			}
		}

		private static void StartNew()
		{
			foreach (MonoBehaviour mb in MonoBehaviour.s_live.ToArray())
			{
				if (!mb.m_started && mb.m_awoken && mb.isActiveAndEnabled && !mb.m_destroyed)
				{
					mb.m_started = true;
					mb.Call("Start");
				}
			}
		}

		private static void Each(Action<MonoBehaviour> message)
		{
			foreach (MonoBehaviour mb in MonoBehaviour.s_live.ToArray())
			{
				if (mb.m_started && !mb.m_destroyed && mb.isActiveAndEnabled) message(mb);
			}
		}

		/// <summary>Runs frames until that many unscaled seconds have passed.</summary>
		public static void Run(float seconds)
		{
			double end = Time.s_realtime + seconds - 1e-6;
			while (Time.s_realtime < end) Frame();
		}

		/// <summary>Live root objects: the scene's and the DontDestroyOnLoad ones.</summary>
		public static IEnumerable<GameObject> RootObjects
		{
			get { return GameObject.s_all.Where(go => ReferenceEquals(go.transform.parent, null)).ToArray(); }
		}

		/// <summary>The next frame sees GetKeyDown and GetKey, the one after GetKeyUp.</summary>
		public static void PressKey(KeyCode key) { Input.s_queued.Add(key); }

		/// <summary>Destroys every object and clears time, scenes, input and caches (several scenes in one process).</summary>
		public static void Reset()
		{
			foreach (GameObject go in RootObjects) go.DestroyNow();
			s_pendingDestroy.Clear();
			Time.s_time = Time.s_realtime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Input.s_queued.Clear();
			Input.s_down.Clear();
			Input.s_up.Clear();
			Input.SetMouse(0, false, Vector3.zero);
			Input.Advance();
			Application.Reset();
			Resources.s_cache.Clear();
			Physics.s_touching.Clear();
			PlayerPrefs.s_values = null;
			AndroidJavaObject.Reset();
			Random.InitState(0);
		}
	}

	public static class Time
	{
		internal const float s_step = 1f / 30f;
		internal static double s_time, s_realtime;
		private static float s_delta;

		/// <summary>Scaled seconds since start.</summary>
		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get { return s_delta; } }
		public static float timeScale = 1;
		public static float realtimeSinceStartup { get { return (float)s_realtime; } }
		internal static int frameCount;

		internal static void Advance()
		{
			s_delta = s_step * timeScale;
			s_time += s_delta;
			s_realtime += s_step;
			frameCount++;
		}
	}

	public enum KeyCode
	{
		Escape = 27,
		X = 120,
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_queued = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		private static readonly bool[] s_mouseWanted = new bool[3], s_mouseHeld = new bool[3], s_mouseDown = new bool[3], s_mouseUp = new bool[3];
		private static Vector3 s_mousePosition;

		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return s_mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return s_mouseUp[button]; }
		public static Vector3 mousePosition { get { return s_mousePosition; } }

		/// <summary>Stand-in only: the host's mouse. The press or release is seen from the next frame.</summary>
		public static void SetMouse(int button, bool down, Vector3 position)
		{
			s_mouseWanted[button] = down;
			s_mousePosition = position;
		}

		internal static void Advance()
		{
			s_up.Clear();
			s_up.UnionWith(s_down);
			s_down.Clear();
			s_down.UnionWith(s_queued);
			s_queued.Clear();
			for (int i = 0; i < 3; i++)
			{
				s_mouseDown[i] = s_mouseWanted[i] && !s_mouseHeld[i];
				s_mouseUp[i] = !s_mouseWanted[i] && s_mouseHeld[i];
				s_mouseHeld[i] = s_mouseWanted[i];
			}
		}
	}
}
