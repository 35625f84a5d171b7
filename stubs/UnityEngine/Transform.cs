// Stand-in for the game engine (UnityEngine): Transform, a real hierarchy of positions, rotations
// and scales (a parent's scale and rotation apply to its children).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public class Transform : Component
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_local_position = Vector3.zero;
		Quaternion m_local_rotation = Quaternion.identity;
		Vector3 m_local_scale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition
		{
			get { return m_local_position; }
			set { m_local_position = value; }
		}

		public Quaternion localRotation
		{
			get { return m_local_rotation; }
			set { m_local_rotation = value.normalized; }
		}

		public Vector3 localScale
		{
			get { return m_local_scale; }
			set { m_local_scale = value; }
		}

		public Vector3 position
		{
			get { return ReferenceEquals(m_parent, null) ? m_local_position : m_parent.TransformPoint(m_local_position); }
			set { m_local_position = ReferenceEquals(m_parent, null) ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(m_parent, null) ? m_local_rotation : m_parent.rotation * m_local_rotation; }
			set { localRotation = ReferenceEquals(m_parent, null) ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		/// <summary>World scale: the local scales multiplied up the hierarchy.</summary>
		public Vector3 lossyScale
		{
			get { return ReferenceEquals(m_parent, null) ? m_local_scale : Vector3.Scale(m_parent.lossyScale, m_local_scale); }
		}

		/// <summary>
		/// This forward can only be set. In Unity it can also be read, as the rotation applied to
		/// the z axis. A direction with squared length at or below 1e-10 is ignored here rather
		/// than passed to LookRotation.
		/// </summary>
		public Vector3 forward
		{
			set
			{
				if (value.sqrMagnitude > 1e-10f)
					rotation = Quaternion.LookRotation(value);
			}
		}

		public Vector3 TransformPoint(Vector3 a_point)
		{
			Vector3 p = m_local_position + m_local_rotation * Vector3.Scale(m_local_scale, a_point);
			return ReferenceEquals(m_parent, null) ? p : m_parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 a_point)
		{
			Vector3 p = ReferenceEquals(m_parent, null) ? a_point : m_parent.InverseTransformPoint(a_point);
			Vector3 q = Quaternion.Inverse(m_local_rotation) * (p - m_local_position);
			return new Vector3(div(q.x, m_local_scale.x), div(q.y, m_local_scale.y), div(q.z, m_local_scale.z));
		}

		static float div(float a, float b) { return b == 0f ? 0f : a / b; }

		/// <summary>Turns a direction from this object's axes into world axes (no scale).</summary>
		public Vector3 TransformDirection(Vector3 a_direction) { return rotation * a_direction; }

		/// <summary>Moves by a_translation along this object's own axes (Space.Self) or the world axes.</summary>
		public void Translate(Vector3 a_translation) { Translate(a_translation, Space.Self); }
		public void Translate(Vector3 a_translation, Space a_relativeTo)
		{
			if (a_relativeTo == Space.World)
				position = position + a_translation;
			else
				position = position + TransformDirection(a_translation);
		}
		public void Translate(float a_x, float a_y, float a_z) { Translate(new Vector3(a_x, a_y, a_z), Space.Self); }

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!ReferenceEquals(t.m_parent, null))
					t = t.m_parent;
				return t;
			}
		}

		/// <summary>Re-parents; with a_worldPositionStays the world position, rotation and scale are kept.</summary>
		public void SetParent(Transform a_parent, bool a_worldPositionStays)
		{
			if (ReferenceEquals(a_parent, m_parent))
				return;
			for (Transform t = a_parent; !ReferenceEquals(t, null); t = t.m_parent)
				if (ReferenceEquals(t, this))
					return;
			Vector3 world_position = position;
			Quaternion world_rotation = rotation;
			Vector3 world_scale = lossyScale;
			List<KeyValuePair<GameObject, bool>> before = Engine.active_states(gameObject);
			if (!ReferenceEquals(m_parent, null))
				m_parent.m_children.Remove(this);
			m_parent = a_parent;
			if (!ReferenceEquals(a_parent, null))
				a_parent.m_children.Add(this);
			if (a_worldPositionStays)
			{
				position = world_position;
				rotation = world_rotation;
				Vector3 ps = ReferenceEquals(m_parent, null) ? Vector3.one : m_parent.lossyScale;
				m_local_scale = new Vector3(div(world_scale.x, ps.x), div(world_scale.y, ps.y), div(world_scale.z, ps.z));
			}
			Engine.apply_active_states(before);
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int a_index)
		{
			if (a_index < 0 || a_index >= m_children.Count)
				throw new UnityException("Transform child out of bounds");
			return m_children[a_index];
		}

		/// <summary>A child by name, or a descendant by an "a/b" path (inactive ones too).</summary>
		public Transform Find(string a_name)
		{
			if (a_name == null)
				return null;
			Transform t = this;
			foreach (string part in a_name.Split('/'))
			{
				if (part.Length == 0)
					continue;
				Transform found = null;
				foreach (Transform c in t.m_children)
				{
					if (c.gameObject.name == part)
					{
						found = c;
						break;
					}
				}
				if (ReferenceEquals(found, null))
					return null;
				t = found;
			}
			return t;
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string a_message) : base(a_message) { }
	}
}
