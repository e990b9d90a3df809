// Stand-in for Unity's Transform (UnityEngine): the parent/child hierarchy and local values, with
// world position, rotation and scale computed from the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// World position, rotation and scale are worked out on each read by walking up the parent
	/// chain. SetParent relinks the child lists of the old and new parents, then activates or
	/// deactivates the object when its active state in the hierarchy changes.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		#region Fields
		internal readonly List<Transform> m_children = new List<Transform>();
		private Transform m_parent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		#endregion

		#region Hierarchy
		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public int childCount { get { return m_children.Count; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		/// <summary>
		/// SetParent is internal here, so game code cannot call it, while Unity makes it public;
		/// lossyScale, TransformPoint and InverseTransformPoint are likewise internal here but
		/// public in Unity.
		/// </summary>
		internal void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, m_parent)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (!ReferenceEquals(m_parent, null)) m_parent.m_children.Remove(this);
			m_parent = newParent;
			if (!ReferenceEquals(newParent, null)) newParent.m_children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = ReferenceEquals(m_parent, null) ? Vector3.one : m_parent.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (gameObject.m_destroyed) return;
			if (was && !gameObject.activeInHierarchy) gameObject.Deactivate();
			else if (!was) gameObject.Activate();
		}

		private static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		/// <summary>A child by name, or a path of names ("a/b"), inactive ones included.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.m_children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string path) { return Find(path); }
		#endregion

		#region World values
		public Vector3 position
		{
			get { return ReferenceEquals(m_parent, null) ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = ReferenceEquals(m_parent, null) ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(m_parent, null) ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = ReferenceEquals(m_parent, null) ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		internal Vector3 lossyScale
		{
			get { return ReferenceEquals(m_parent, null) ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return ReferenceEquals(m_parent, null) ? local : m_parent.TransformPoint(local);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (!ReferenceEquals(m_parent, null)) p = m_parent.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
		}
		#endregion

		#region Movement
		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
		#endregion
	}
}
