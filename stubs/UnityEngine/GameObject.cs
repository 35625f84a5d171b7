// Stand-in for the game engine (UnityEngine): GameObject, with its components, active state,
// tag, layer and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_active_self = true;
		internal bool m_keep_on_load;
		internal bool m_is_asset;
		string m_tag = "Untagged";

		public int layer;

		public GameObject(string a_name)
		{
			name = a_name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.register_object(this);
			Engine.register_component(m_transform);
			m_transform.m_awoken = !Engine.loading;
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }

		public string tag
		{
			get { return m_tag; }
			// Any string is stored here, including one never defined as a tag, and null becomes
			// "Untagged"; Unity throws when a tag that is not defined is assigned.
			set { m_tag = value ?? "Untagged"; }
		}

		public bool CompareTag(string a_tag) { return m_tag == a_tag; }

		public bool activeSelf { get { return m_active_self; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || !m_active_self)
					return false;
				Transform p = m_transform.m_parent;
				return ReferenceEquals(p, null) || p.gameObject.activeInHierarchy;
			}
		}

		/// <summary>Turns the object on or off; components of the objects whose activeInHierarchy
		/// changes get Awake/OnEnable or OnDisable.</summary>
		public void SetActive(bool a_value)
		{
			if (m_destroyed || m_active_self == a_value)
				return;
			List<KeyValuePair<GameObject, bool>> before = Engine.active_states(this);
			m_active_self = a_value;
			Engine.apply_active_states(before);
		}

		public Component AddComponent(Type a_type) { return Engine.add_component(this, a_type, true); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type a_type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && a_type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && c is T)
					return (T)(object)c;
			return default(T);
		}

		public void SendMessage(string a_method) { SendMessage(a_method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string a_method, object a_value) { SendMessage(a_method, a_value, SendMessageOptions.RequireReceiver); }

		/// <summary>Calls the method of that name (any visibility) on every script of this object.</summary>
		public void SendMessage(string a_method, object a_value, SendMessageOptions a_options)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed)
					received |= Engine.send(c, a_method, a_value);
			if (!received && a_options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + a_method + " has no receiver!");
		}
	}

	/// <summary>
	/// This stub has only RequireReceiver, unlike Unity, which also offers DontRequireReceiver.
	/// </summary>
	public enum SendMessageOptions
	{
		RequireReceiver = 0
	}
}
