// Stand-in for the game engine (UnityEngine): the base Object (null test of destroyed objects,
// Destroy, Instantiate, Find) and the plain asset types (TextAsset, Sprite, Texture2D).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		static bool is_null(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		public static implicit operator bool(Object o) { return !is_null(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool a_null = is_null(a);
			bool b_null = is_null(b);
			if (a_null || b_null)
				return a_null && b_null;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o)
		{
			if (ReferenceEquals(o, null))
				return is_null(this);
			Object other = o as Object;
			return !ReferenceEquals(other, null) && this == other;
		}

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Removes the object at the end of the frame (or after a_delay seconds of game time).</summary>
		public static void Destroy(Object a_obj) { Destroy(a_obj, 0f); }
		public static void Destroy(Object a_obj, float a_delay)
		{
			if (is_null(a_obj))
				return;
			Engine.destroy_later(a_obj, a_delay);
		}

		public static void DontDestroyOnLoad(Object a_obj)
		{
			GameObject go = a_obj as GameObject;
			if (ReferenceEquals(go, null) && a_obj is Component)
				go = ((Component)a_obj).gameObject;
			if (!is_null(go))
				go.transform.root.gameObject.m_keep_on_load = true;
		}

		public static Object Instantiate(Object a_original) { return Engine.instantiate(a_original, null, false, false, Vector3.zero, Quaternion.identity); }
		public static T Instantiate<T>(T a_original) where T : Object { return (T)Instantiate((Object)a_original); }

		/// <summary>Components on active objects (not prefabs), in creation order.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Engine.find_objects(typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}

		public static Object[] FindObjectsOfType(Type a_type) { return Engine.find_objects(a_type).ToArray(); }
	}

	public class TextAsset : Object
	{
		string m_text;

		public TextAsset(string a_text) { m_text = a_text ?? ""; }

		public string text { get { return m_text; } }
		public override string ToString() { return m_text; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int a_width, int a_height) { width = a_width; height = a_height; }
	}

	/// <summary>Art is not shipped here: a Sprite is a named blank placeholder.</summary>
	public class Sprite : Object
	{
	}

	// Attributes the scripts put on their classes and fields. They carry no behaviour, except
	// RequireComponent, which AddComponent honours.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		public RequireComponent(Type a_type) { m_Type0 = a_type; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string a_menu) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
