// Stand-in for Unity's Animator, AudioSource, Camera, RenderTexture, Renderer, SpriteRenderer,
// TrailRenderer, ParticleSystem, Debug and the script attributes (UnityEngine): plain holders. A
// played animation state is current at once and ends after its length; a sound ends at once;
// rendering draws nothing.
using System;
using System.Linq;

namespace UnityEngine
{
	#region Animation
	public class Animator : Behaviour
	{
		/// <summary>Stand-in only (set in prefab descriptions): state names, their lengths in seconds
		/// (0 for a state not listed) and layers (0 if not given), and the number of layers.</summary>
		public string[] states = new string[0];
		public float[] lengths = new float[0];
		public int[] stateLayers = new int[0];
		public int layers = 1;

		private string[] m_current;
		private double[] m_start;

		public int layerCount { get { return layers; } }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

		/// <summary>Without a normalized time a state already playing goes on, another starts from 0;
		/// without a layer (-1) the state plays on its own layer.</summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			int i = Array.IndexOf(states, stateName);
			int l = layer >= 0 ? layer : i >= 0 && i < stateLayers.Length ? stateLayers[i] : 0;
			Layers();
			if (float.IsNegativeInfinity(normalizedTime))
			{
				if (m_current[l] == stateName) return;
				normalizedTime = 0;
			}
			m_current[l] = stateName;
			m_start[l] = Time.s_time - normalizedTime * Length(stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Layers();
			string state = m_current[layerIndex];
			float length = Length(state);
			float normalized = state == null ? 0 : length > 0 ? (float)((Time.s_time - m_start[layerIndex]) / length) : 1;
			return new AnimatorStateInfo(state, length, normalized);
		}

		private void Layers()
		{
			if (m_current != null && m_current.Length >= layers) return;
			m_current = new string[Math.Max(layers, 1)];
			m_start = new double[m_current.Length];
		}

		private float Length(string state)
		{
			int i = Array.IndexOf(states, state);
			return i >= 0 && i < lengths.Length ? lengths[i] : 0;
		}
	}

	public struct AnimatorStateInfo
	{
		private readonly string m_name;
		private readonly float m_length, m_normalizedTime;

		internal AnimatorStateInfo(string name, float length, float normalizedTime)
		{
			m_name = name;
			m_length = length;
			m_normalizedTime = normalizedTime;
		}

		public bool IsName(string name) { return m_name != null && m_name == name; }
		public float length { get { return m_length; } }
		public float normalizedTime { get { return m_normalizedTime; } }
	}
	#endregion

	#region Sound
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;

		private bool m_playing;

		/// <summary>Nothing is heard: a sound ends at once, and a looping one plays until Stop.</summary>
		public void Play() { m_playing = loop; }
		public void Stop() { m_playing = false; }
		public bool isPlaying { get { return m_playing; } }
	}
	#endregion

	#region Rendering
	public enum CameraClearFlags { Skybox = 1, Color = 2 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor;
		public RenderTexture targetTexture;

		/// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
		public static Camera main
		{
			get { return FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}

		/// <summary>Draws nothing.</summary>
		public void Render() { }

		/// <summary>World to camera space (the camera looks down -z there), scale ignored.</summary>
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Quaternion inv = Quaternion.Inverse(transform.rotation);
				Vector3 x = inv * Vector3.right, y = inv * Vector3.up, z = inv * Vector3.forward, t = -(inv * transform.position);
				return new Matrix4x4(new[] { x.x, y.x, z.x, t.x, x.y, y.y, z.y, t.y, -x.z, -y.z, -z.z, -t.z, 0, 0, 0, 1f });
			}
		}

		/// <summary>Pixels from the bottom-left of the screen; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = worldToCameraMatrix.MultiplyPoint(position);
			float w = rect.width * Screen.width, h = rect.height * Screen.height, depth = -v.z;
			float half = depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float nx = v.x / (half * w / h), ny = v.y / half;
			return new Vector3(rect.x * Screen.width + (nx + 1) / 2 * w, rect.y * Screen.height + (ny + 1) / 2 * h, depth);
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { }
	}

	public class Renderer : Component
	{
		[SerializeField] private Material m_Material;

		/// <summary>A blank material when none is set.</summary>
		public Material material
		{
			get { return m_Material ?? (m_Material = new Material()); }
			set { m_Material = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class TrailRenderer : Renderer
	{
	}

	/// <summary>Plays nothing: a one-shot system has ended at once, a looping one stays alive.</summary>
	public class ParticleSystem : Component
	{
		/// <summary>Set in prefab descriptions.</summary>
		public bool loop;

		public bool IsAlive(bool withChildren) { return loop; }
	}
	#endregion

	#region Debug and attributes
	/// <summary>Logs to stderr only when GAME_DEBUG is set; exceptions always.</summary>
	public static class Debug
	{
		private static readonly bool s_on = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DEBUG"));

		public static void Log(object message) { if (s_on) Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { if (s_on) Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { if (s_on) Console.Error.WriteLine("Error: " + message); }
		internal static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_type;

		public RequireComponent(Type requiredComponent) { m_type = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
	#endregion
}
