// Stand-in for Unity's physics (UnityEngine): Rigidbody velocity and gravity integration, bodies
// resting on top of solid colliders, box/sphere collider bounds, OnTriggerEnter when two colliders
// first overlap and one is a trigger, and the layer names and collision matrix read from
// ProjectSettings/Layers.json. No solver beyond that.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, isKinematic;
		/// <summary>A continuous force acting for one physics step (Unity's default fixed step, 0.02 s)
		/// on a body of mass 1.</summary>
		public void AddForce(Vector3 force)
		{
			if (!isKinematic) velocity += force * 0.02f;
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force); }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Vector3 center;

		/// <summary>World axis-aligned bounds.</summary>
		internal Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Size()); } }

		internal virtual Vector3 Size() { return Vector3.zero; }

		/// <summary>World size of the local box, rotated into an axis-aligned one.</summary>
		internal Vector3 Size(Vector3 local)
		{
			Vector3 s = Vector3.Scale(transform.lossyScale, local);
			Quaternion r = transform.rotation;
			Vector3 a = r * new Vector3(s.x, 0, 0), b = r * new Vector3(0, s.y, 0), c = r * new Vector3(0, 0, s.z);
			return new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Vector3 Size() { return Size(size); }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override Vector3 Size() { return Size(Vector3.one * radius * 2); }
	}

	public static class LayerMask
	{
		private static Dictionary<string, int> s_layers;

		internal static JsonElement Settings
		{
			get
			{
				string file = Path.Combine(Application.dataPath, "ProjectSettings", "Layers.json");
				return JsonDocument.Parse(File.Exists(file) ? File.ReadAllText(file) : "{}").RootElement;
			}
		}

		/// <summary>The layer's number, -1 for an unknown name.</summary>
		public static int NameToLayer(string name)
		{
			if (s_layers == null)
			{
				JsonElement layers;
				s_layers = Settings.TryGetProperty("layers", out layers) ? layers.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.GetInt32()) : new Dictionary<string, int>();
			}
			int layer;
			return s_layers.TryGetValue(name, out layer) ? layer : -1;
		}
	}

	public static class Physics
	{
		public static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static readonly HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();
		private static HashSet<(int, int)> s_ignore;

		/// <summary>Layer pairs that do not collide ("ignore" in Layers.json).</summary>
		private static bool Ignored(int a, int b)
		{
			if (s_ignore == null)
			{
				s_ignore = new HashSet<(int, int)>();
				JsonElement ignore;
				if (LayerMask.Settings.TryGetProperty("ignore", out ignore))
				{
					foreach (JsonElement pair in ignore.EnumerateArray())
					{
						int x = LayerMask.NameToLayer(pair[0].GetString()), y = LayerMask.NameToLayer(pair[1].GetString());
						s_ignore.Add((x, y));
						s_ignore.Add((y, x));
					}
				}
			}
			return s_ignore.Contains((a, b));
		}

		/// <summary>One physics step: move the bodies, rest them on solid colliders, send trigger entries.</summary>
		internal static void Step(float dt)
		{
			Collider[] colliders = GameObject.s_all.Where(go => go.activeInHierarchy).SelectMany(go => go.m_components.OfType<Collider>()).Where(c => c.enabled).ToArray();
			foreach (Rigidbody body in GameObject.s_all.Where(go => go.activeInHierarchy).SelectMany(go => go.m_components.OfType<Rigidbody>()).ToArray())
			{
				if (body.isKinematic) continue;
				if (body.useGravity) body.velocity += gravity * dt;
				body.transform.position += body.velocity * dt;
				if (body.velocity.y < 0) Rest(body, colliders, -body.velocity.y * dt);
			}
			Bounds[] bounds = colliders.Select(c => c.bounds).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || Ignored(a.gameObject.layer, b.gameObject.layer) || !bounds[i].Intersects(bounds[j])) continue;
					now.Add((a, b));
				}
			}
			foreach (var pair in now.Where(p => !s_touching.Contains(p)).ToArray())
			{
				if (pair.Item1.m_destroyed || pair.Item2.m_destroyed) continue;
				Trigger(pair.Item1, pair.Item2);
				Trigger(pair.Item2, pair.Item1);
			}
			s_touching.Clear();
			s_touching.UnionWith(now);
		}

		/// <summary>To the collider's object and, if elsewhere, its rigidbody's; disabled MonoBehaviours
		/// get it too, as in Unity.</summary>
		private static void Trigger(Collider self, Collider other)
		{
			Transform body = self.transform;
			while (body != null && body.GetComponent<Rigidbody>() == null) body = body.parent;
			foreach (GameObject go in new[] { self.gameObject, body == null ? null : body.gameObject }.Distinct())
			{
				if (go == null || !go.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in go.m_components.OfType<MonoBehaviour>().ToArray())
				{
					if (!mb.m_destroyed) mb.CallMessage("OnTriggerEnter", other, true);
				}
			}
		}

		/// <summary>A falling body whose colliders reach the top of a solid collider below stops on it
		/// (pushed out of it while its collider's centre was above that top before this step's drop).</summary>
		private static void Rest(Rigidbody body, Collider[] colliders, float drop)
		{
			foreach (Collider own in body.gameObject.m_components.OfType<Collider>().Where(c => c.enabled && !c.isTrigger))
			{
				Bounds b = own.bounds;
				foreach (Collider other in colliders)
				{
					if (other.isTrigger || other.gameObject == body.gameObject || Ignored(own.gameObject.layer, other.gameObject.layer)) continue;
					Bounds o = other.bounds;
					bool above = b.min.y <= o.max.y && b.center.y + drop >= o.max.y;
					if (!above || b.max.x < o.min.x || b.min.x > o.max.x || b.max.z < o.min.z || b.min.z > o.max.z) continue;
					body.transform.position += new Vector3(0, o.max.y - b.min.y, 0);
					body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
					return;
				}
			}
		}
	}
}
