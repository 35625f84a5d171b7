// Stand-in for the game engine (UnityEngine): the frame loop. EngineLoop is the one extra class the
// host and the tests drive; Engine holds the state behind GameObject, MonoBehaviour, coroutines,
// Invoke, Destroy, Instantiate, scenes and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float frame_time = 0.02f;
		public static bool quit_requested;

		/// <summary>Forgets every object, scene, prefab, coroutine, invoke, key and clock; sets the
		/// data folder (PlayerPrefs re-read from a_dataPath/prefs.txt) and the device language.</summary>
		public static void Reset(string a_dataPath, SystemLanguage a_language)
		{
			Engine.reset();
			Time.reset();
			Input.reset();
			quit_requested = false;
			Application.persistentDataPath = a_dataPath;
			Application.systemLanguage = a_language;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.targetFrameRate = -1;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			Resources.reset();
			PlayerPrefs.load();
		}

		public static void RegisterScene(string a_name, Action a_build)
		{
			Engine.s_scenes[a_name] = a_build;
		}

		/// <summary>Resources.Load(a_name) returns the prefab; it takes no part in the scene.</summary>
		public static void RegisterPrefab(string a_name, GameObject a_prefab)
		{
			Engine.mark_asset(a_prefab);
			Engine.s_prefabs[a_name] = a_prefab;
		}

		/// <summary>Destroys the scene's objects (not DontDestroyOnLoad ones), runs the build action
		/// with waking held back, then wakes every active component in creation order.</summary>
		public static void LoadScene(string a_name) { Engine.load_scene(a_name); }

		/// <summary>Frames until a_seconds of real (unscaled) time have passed.</summary>
		public static void Run(float a_seconds)
		{
			int frames = (int)Math.Round(a_seconds / frame_time);
			for (int i = 0; i < frames; i++)
				Engine.frame();
		}

		public static void Pause(bool a_paused) { Engine.broadcast("OnApplicationPause", a_paused, true); }

		public static void Quit()
		{
			Engine.broadcast("OnApplicationQuit", null, false);
			quit_requested = true;
		}
	}

	internal static class Engine
	{
		internal static bool loading;
		internal static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
		internal static readonly List<AsyncOperation> s_async = new List<AsyncOperation>();
		internal static readonly List<WWW> s_www = new List<WWW>();

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Component> s_components = new List<Component>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<Object> s_pending_destroy = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> s_timed_destroy = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<KeyValuePair<long, long>, KeyValuePair<BoxCollider, BoxCollider>> s_contacts = new Dictionary<KeyValuePair<long, long>, KeyValuePair<BoxCollider, BoxCollider>>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static long s_order;

		const BindingFlags c_any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float rate;
			public bool cancelled;
		}

		internal static double now() { return Time.s_in_fixed ? Time.s_fixed_time : Time.s_time; }

		internal static void reset()
		{
			foreach (GameObject go in s_objects)
			{
				go.m_destroyed = true;
				foreach (Component c in go.m_components)
					c.m_destroyed = true;
			}
			foreach (GameObject go in s_prefabs.Values)
				go.m_destroyed = true;
			s_objects.Clear();
			s_components.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_pending_destroy.Clear();
			s_timed_destroy.Clear();
			s_contacts.Clear();
			s_scenes.Clear();
			s_prefabs.Clear();
			s_async.Clear();
			s_www.Clear();
			loading = false;
		}

		// ---- objects and components ----

		internal static void register_object(GameObject a_go) { s_objects.Add(a_go); }

		internal static void register_component(Component a_c)
		{
			a_c.m_order = ++s_order;
			a_c.m_added_frame = Time.s_frame;
			s_components.Add(a_c);
		}

		internal static void mark_asset(GameObject a_go)
		{
			a_go.m_is_asset = true;
			foreach (Component c in a_go.m_components)
				c.m_enabled_live = false;
			foreach (Transform child in a_go.transform.m_children)
				mark_asset(child.gameObject);
		}

		static bool is_asset(GameObject a_go)
		{
			for (Transform t = a_go.m_transform; !ReferenceEquals(t, null); t = t.m_parent)
				if (t.gameObject.m_is_asset)
					return true;
			return false;
		}

		internal static IEnumerable<GameObject> scene_objects()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && !is_asset(go))
					yield return go;
		}

		internal static List<Object> find_objects(Type a_type)
		{
			List<Object> list = new List<Object>();
			if (a_type == typeof(GameObject))
			{
				foreach (GameObject go in scene_objects())
					if (go.activeInHierarchy)
						list.Add(go);
				return list;
			}
			foreach (Component c in s_components.ToArray())
				if (!c.m_destroyed && a_type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy && !is_asset(c.gameObject))
					list.Add(c);
			return list;
		}

		internal static Component add_component(GameObject a_go, Type a_type, bool a_wake)
		{
			if (a_go.m_destroyed)
				return null;
			if (a_type == typeof(Transform))
				return a_go.transform;
			if (!typeof(Component).IsAssignableFrom(a_type) || a_type.IsAbstract)
			{
				Debug.LogError("AddComponent: '" + a_type.Name + "' is not a component type");
				return null;
			}
			foreach (RequireComponent req in a_type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && ReferenceEquals(a_go.GetComponent(t), null))
						add_component(a_go, t, a_wake);
			Component c = (Component)Activator.CreateInstance(a_type, true);
			c.m_gameObject = a_go;
			a_go.m_components.Add(c);
			register_component(c);
			if (a_wake && a_go.activeInHierarchy)
				became_active(c);
			return c;
		}

		// ---- activation ----

		internal static List<KeyValuePair<GameObject, bool>> active_states(GameObject a_root)
		{
			List<KeyValuePair<GameObject, bool>> list = new List<KeyValuePair<GameObject, bool>>();
			collect_states(a_root, list);
			return list;
		}

		static void collect_states(GameObject a_go, List<KeyValuePair<GameObject, bool>> a_list)
		{
			a_list.Add(new KeyValuePair<GameObject, bool>(a_go, a_go.activeInHierarchy));
			foreach (Transform child in a_go.m_transform.m_children)
				collect_states(child.gameObject, a_list);
		}

		internal static void apply_active_states(List<KeyValuePair<GameObject, bool>> a_before)
		{
			foreach (KeyValuePair<GameObject, bool> kv in a_before)
			{
				GameObject go = kv.Key;
				if (go.m_destroyed)
					continue;
				bool now = go.activeInHierarchy;
				if (now == kv.Value)
					continue;
				foreach (Component c in go.m_components.ToArray())
				{
					if (now)
						became_active(c);
					else
						became_inactive(c);
				}
			}
		}

		/// <summary>Awake the first time, then OnEnable when the script is enabled.</summary>
		internal static void became_active(Component a_c)
		{
			if (loading || a_c.m_destroyed || !a_c.gameObject.activeInHierarchy || is_asset(a_c.gameObject))
				return;
			if (!a_c.m_awoken)
			{
				a_c.m_awoken = true;
				if (a_c is MonoBehaviour)
					call(a_c, "Awake");
			}
			Behaviour b = a_c as Behaviour;
			if (b != null && b.enabled && !a_c.m_enabled_live && !a_c.m_destroyed && a_c.gameObject.activeInHierarchy)
			{
				a_c.m_enabled_live = true;
				if (a_c is MonoBehaviour)
					call(a_c, "OnEnable");
			}
		}

		static void became_inactive(Component a_c)
		{
			if (a_c.m_enabled_live)
			{
				a_c.m_enabled_live = false;
				if (a_c is MonoBehaviour)
					call(a_c, "OnDisable");
			}
			if (a_c is MonoBehaviour)
				stop_all_coroutines((MonoBehaviour)a_c);
		}

		internal static void enabled_changed(Behaviour a_b)
		{
			if (loading || ReferenceEquals(a_b.m_gameObject, null) || a_b.m_destroyed || !a_b.m_awoken)
				return;
			if (!a_b.gameObject.activeInHierarchy || is_asset(a_b.gameObject))
				return;
			if (a_b.enabled && !a_b.m_enabled_live)
			{
				a_b.m_enabled_live = true;
				if (a_b is MonoBehaviour)
					call(a_b, "OnEnable");
			}
			else if (!a_b.enabled && a_b.m_enabled_live)
			{
				a_b.m_enabled_live = false;
				if (a_b is MonoBehaviour)
					call(a_b, "OnDisable");
			}
		}

		// ---- messages ----

		/// <summary>The method of that name and parameter count, any visibility, on the class or a base class.</summary>
		internal static MethodInfo find_method(Type a_type, string a_name, int a_argc)
		{
			string key = a_type.AssemblyQualifiedName + ":" + a_name + ":" + a_argc;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found))
				return found;
			for (Type t = a_type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(c_any))
				{
					if (m.Name == a_name && !m.IsGenericMethodDefinition && m.GetParameters().Length == a_argc)
					{
						found = m;
						break;
					}
				}
				if (found != null)
					break;
			}
			s_methods[key] = found;
			return found;
		}

		internal static object convert_arg(object a_value, Type a_type)
		{
			if (a_value == null)
				return a_type.IsValueType ? Activator.CreateInstance(a_type) : null;
			if (a_type.IsInstanceOfType(a_value))
				return a_value;
			if (a_type.IsEnum)
				return Enum.ToObject(a_type, a_value);
			return Convert.ChangeType(a_value, a_type, System.Globalization.CultureInfo.InvariantCulture);
		}

		internal static void log_exception(Exception a_e)
		{
			if (a_e is TargetInvocationException && a_e.InnerException != null)
				a_e = a_e.InnerException;
			Debug.LogException(a_e);
		}

		/// <summary>Calls a script method; an exception is printed like the engine does and the loop goes on.
		/// A method that returns an IEnumerator runs as a coroutine.</summary>
		internal static object invoke(Component a_c, MethodInfo a_m, object[] a_args)
		{
			try
			{
				object r = a_m.Invoke(a_c, BindingFlags.DoNotWrapExceptions, null, a_args, null);
				IEnumerator e = r as IEnumerator;
				if (e != null && a_c is MonoBehaviour && !a_c.m_destroyed && a_c.gameObject.activeInHierarchy)
					start_coroutine((MonoBehaviour)a_c, e, a_m.Name);
				return r;
			}
			catch (Exception e)
			{
				log_exception(e);
				return null;
			}
		}

		internal static bool call(Component a_c, string a_message)
		{
			MethodInfo m = find_method(a_c.GetType(), a_message, 0);
			if (m == null)
				return false;
			invoke(a_c, m, null);
			return true;
		}

		static bool call1(Component a_c, string a_message, object a_arg)
		{
			MethodInfo m = find_method(a_c.GetType(), a_message, 1);
			if (m == null)
				return false;
			Type pt = m.GetParameters()[0].ParameterType;
			if (a_arg != null && !pt.IsInstanceOfType(a_arg))
				return false;
			invoke(a_c, m, new object[] { a_arg });
			return true;
		}

		/// <summary>SendMessage to one script: a one-parameter method takes the value, else a
		/// method without parameters is called.</summary>
		internal static bool send(Component a_c, string a_method, object a_value)
		{
			Type t = a_c.GetType();
			MethodInfo m1 = find_method(t, a_method, 1);
			MethodInfo m0 = find_method(t, a_method, 0);
			if (m1 != null && (a_value != null || m0 == null))
			{
				object arg;
				try
				{
					arg = convert_arg(a_value, m1.GetParameters()[0].ParameterType);
				}
				catch (Exception)
				{
					if (m0 == null)
						return false;
					invoke(a_c, m0, null);
					return true;
				}
				invoke(a_c, m1, new object[] { arg });
				return true;
			}
			if (m0 != null)
			{
				invoke(a_c, m0, null);
				return true;
			}
			return false;
		}

		internal static void broadcast(string a_message, object a_arg, bool a_has_arg)
		{
			foreach (Component c in s_components.ToArray())
			{
				if (c.m_destroyed || !(c is MonoBehaviour) || !c.gameObject.activeInHierarchy || is_asset(c.gameObject))
					continue;
				if (a_has_arg)
					call1(c, a_message, a_arg);
				else
					call(c, a_message);
			}
		}

		// ---- scenes ----

		internal static void load_scene(string a_name)
		{
			Action build;
			if (a_name == null || !s_scenes.TryGetValue(a_name, out build))
			{
				Debug.LogError("Scene '" + a_name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			if (loading)
			{
				Debug.LogError("Scene '" + a_name + "' requested while another scene is loading");
				return;
			}
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && ReferenceEquals(go.m_transform.m_parent, null) && !go.m_keep_on_load && !go.m_is_asset)
					destroy_object(go);
			sweep();
			loading = true;
			try
			{
				build();
			}
			catch (Exception e)
			{
				log_exception(e);
			}
			finally
			{
				loading = false;
			}
			wake_all();
		}

		static void wake_all()
		{
			for (int i = 0; i < s_components.Count; i++)
			{
				Component c = s_components[i];
				if (!c.m_destroyed && c.gameObject.activeInHierarchy)
					became_active(c);
			}
		}

		// ---- destroy ----

		internal static void destroy_later(Object a_obj, float a_delay)
		{
			if (a_delay > 0f)
				s_timed_destroy.Add(new KeyValuePair<Object, double>(a_obj, now() + a_delay));
			else if (!s_pending_destroy.Contains(a_obj))
				s_pending_destroy.Add(a_obj);
		}

		internal static void destroy_now(Object a_obj)
		{
			if (a_obj.m_destroyed)
				return;
			GameObject go = a_obj as GameObject;
			if (!ReferenceEquals(go, null))
			{
				destroy_object(go);
				return;
			}
			if (a_obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			Component c = a_obj as Component;
			if (!ReferenceEquals(c, null))
			{
				destroy_component(c);
				return;
			}
			a_obj.m_destroyed = true;
		}

		static void destroy_object(GameObject a_go)
		{
			if (a_go.m_destroyed)
				return;
			List<GameObject> tree = new List<GameObject>();
			foreach (KeyValuePair<GameObject, bool> kv in active_states(a_go))
				tree.Add(kv.Key);
			foreach (GameObject g in tree)
				foreach (Component c in g.m_components.ToArray())
					if (c.m_enabled_live)
					{
						c.m_enabled_live = false;
						if (c is MonoBehaviour)
							call(c, "OnDisable");
					}
			foreach (GameObject g in tree)
				foreach (Component c in g.m_components.ToArray())
					if (c.m_awoken && c is MonoBehaviour && !c.m_destroyed)
						call(c, "OnDestroy");
			foreach (GameObject g in tree)
			{
				g.m_destroyed = true;
				foreach (Component c in g.m_components)
				{
					c.m_destroyed = true;
					if (c is MonoBehaviour)
						forget_behaviour((MonoBehaviour)c);
				}
			}
			Transform p = a_go.m_transform.m_parent;
			if (!ReferenceEquals(p, null))
				p.m_children.Remove(a_go.m_transform);
			a_go.m_transform.m_parent = null;
		}

		static void destroy_component(Component a_c)
		{
			if (a_c.m_enabled_live)
			{
				a_c.m_enabled_live = false;
				if (a_c is MonoBehaviour)
					call(a_c, "OnDisable");
			}
			if (a_c.m_awoken && a_c is MonoBehaviour)
				call(a_c, "OnDestroy");
			a_c.m_destroyed = true;
			a_c.gameObject.m_components.Remove(a_c);
			if (a_c is MonoBehaviour)
				forget_behaviour((MonoBehaviour)a_c);
		}

		static void forget_behaviour(MonoBehaviour a_mb)
		{
			stop_all_coroutines(a_mb);
			cancel_invoke(a_mb, null);
		}

		static void destroy_pending()
		{
			double t = now();
			for (int i = s_timed_destroy.Count - 1; i >= 0; i--)
			{
				if (s_timed_destroy[i].Value <= t + 1e-6)
				{
					if (!s_pending_destroy.Contains(s_timed_destroy[i].Key))
						s_pending_destroy.Add(s_timed_destroy[i].Key);
					s_timed_destroy.RemoveAt(i);
				}
			}
			for (int guard = 0; guard < 10 && s_pending_destroy.Count > 0; guard++)
			{
				Object[] list = s_pending_destroy.ToArray();
				s_pending_destroy.Clear();
				foreach (Object o in list)
					if (!o.m_destroyed)
						destroy_now(o);
			}
		}

		static void sweep()
		{
			s_objects.RemoveAll(go => go.m_destroyed);
			s_components.RemoveAll(c => c.m_destroyed);
			s_coroutines.RemoveAll(co => co.m_done);
			s_invokes.RemoveAll(e => e.cancelled);
		}

		// ---- instantiate ----

		internal static Object instantiate(Object a_original, Transform a_parent, bool a_worldStays, bool a_setPose, Vector3 a_position, Quaternion a_rotation)
		{
			if (!a_original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = a_original as GameObject;
			if (ReferenceEquals(src, null) && a_original is Component)
				src = ((Component)a_original).gameObject;
			if (ReferenceEquals(src, null))
			{
				Object copy = (Object)Activator.CreateInstance(a_original.GetType(), true);
				copy_fields(a_original, copy, typeof(Object), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
				copy.name = a_original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = clone_tree(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> kv in pairs)
				copy_fields(kv.Key, kv.Value, typeof(Component), map);
			if (!ReferenceEquals(a_parent, null))
			{
				root.m_transform.m_parent = a_parent;
				a_parent.m_children.Add(root.m_transform);
				if (a_worldStays)
				{
					root.m_transform.position = src.transform.position;
					root.m_transform.rotation = src.transform.rotation;
				}
			}
			if (a_setPose)
			{
				root.m_transform.position = a_position;
				root.m_transform.rotation = a_rotation;
			}
			if (!loading)
				foreach (KeyValuePair<Component, Component> kv in pairs)
					if (kv.Value.gameObject.activeInHierarchy)
						became_active(kv.Value);
			object result;
			return map.TryGetValue(a_original, out result) ? (Object)result : root;
		}

		static GameObject clone_tree(GameObject a_src, Transform a_parent, Dictionary<object, object> a_map, List<KeyValuePair<Component, Component>> a_pairs)
		{
			GameObject go = new GameObject(a_src.name);
			go.tag = a_src.tag;
			go.layer = a_src.layer;
			go.m_active_self = a_src.m_active_self;
			Transform t = go.m_transform;
			t.localPosition = a_src.transform.localPosition;
			t.localRotation = a_src.transform.localRotation;
			t.localScale = a_src.transform.localScale;
			if (!ReferenceEquals(a_parent, null))
			{
				t.m_parent = a_parent;
				a_parent.m_children.Add(t);
			}
			a_map[a_src] = go;
			a_map[a_src.transform] = t;
			foreach (Component c in a_src.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.m_gameObject = go;
				go.m_components.Add(d);
				register_component(d);
				a_map[c] = d;
				a_pairs.Add(new KeyValuePair<Component, Component>(c, d));
			}
			foreach (Transform child in a_src.transform.m_children)
				clone_tree(child.gameObject, t, a_map, a_pairs);
			return go;
		}

		/// <summary>Copies every field declared below a_stop; references to objects inside the copied
		/// hierarchy point to the copies, arrays and lists are new ones.</summary>
		static void copy_fields(object a_src, object a_dst, Type a_stop, Dictionary<object, object> a_map)
		{
			for (Type t = a_src.GetType(); t != null && t != a_stop && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(c_any))
				{
					if (f.IsLiteral)
						continue;
					object v = f.GetValue(a_src);
					f.SetValue(a_dst, clone_value(v, f, a_dst, a_map));
				}
			}
		}

		static object remap(object a_v, Dictionary<object, object> a_map)
		{
			object m;
			if (a_v is Object && a_map.TryGetValue(a_v, out m))
				return m;
			return a_v;
		}

		static object clone_value(object a_v, FieldInfo a_f, object a_dst, Dictionary<object, object> a_map)
		{
			if (a_v == null)
				return null;
			if (a_v is Object)
				return remap(a_v, a_map);
			Type vt = a_v.GetType();
			// Value types, strings and delegates are copied whatever the field's visibility, so a
			// private counter or a subscribed callback comes along into the clone; Unity's
			// Instantiate copies only serialized fields.
			if (vt.IsValueType || a_v is string || a_v is Delegate)
				return a_v;
			Array arr = a_v as Array;
			if (arr != null)
			{
				Array copy = (Array)arr.Clone();
				if (arr.Rank == 1)
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(remap(copy.GetValue(i), a_map), i);
				return copy;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(vt);
				foreach (object o in (IList)a_v)
					copy.Add(remap(o, a_map));
				return copy;
			}
			// Any other object (not an engine Object, array or List) is shared, not copied: a
			// public field of a plain class points to the same instance in original and clone,
			// while Unity serializes a [Serializable] class into a new one. A private field keeps
			// the clone's own value when its constructor or initializer set one.
			bool serialized = a_f.IsPublic || a_f.IsDefined(typeof(SerializeField), false);
			object own = a_f.GetValue(a_dst);
			if (!serialized && own != null)
				return own;
			return a_v;
		}

		// ---- coroutines ----

		internal static Coroutine start_coroutine(MonoBehaviour a_mb, IEnumerator a_routine, string a_method)
		{
			if (a_routine == null)
				return null;
			if (a_mb.m_destroyed || !a_mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + a_mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_owner = a_mb;
			co.m_routine = a_routine;
			s_coroutines.Add(co);
			step(co);
			return co;
		}

		internal static Coroutine start_coroutine_by_name(MonoBehaviour a_mb, string a_method, object a_value, bool a_has_value)
		{
			Type t = a_mb.GetType();
			MethodInfo m = a_has_value ? find_method(t, a_method, 1) : find_method(t, a_method, 0);
			if (m == null && !a_has_value)
				m = find_method(t, a_method, 1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + a_method + "' couldn't be started!");
				return null;
			}
			object[] args = null;
			if (m.GetParameters().Length == 1)
				args = new object[] { convert_arg(a_value, m.GetParameters()[0].ParameterType) };
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)m.Invoke(a_mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				log_exception(e);
				return null;
			}
			return start_coroutine(a_mb, routine, a_method);
		}

		static void step(Coroutine a_co)
		{
			if (a_co.m_done)
				return;
			object current;
			try
			{
				if (!a_co.m_routine.MoveNext())
				{
					a_co.m_done = true;
					return;
				}
				current = a_co.m_routine.Current;
			}
			catch (Exception e)
			{
				a_co.m_done = true;
				log_exception(e);
				return;
			}
			if (a_co.m_done)
				return;
			a_co.m_resume_frame = Time.s_frame + 1;
			a_co.m_resume_time = double.NegativeInfinity;
			a_co.m_wait_while = null;
			if (current is WaitForSeconds)
			{
				a_co.m_resume_time = now() + ((WaitForSeconds)current).m_seconds;
			}
			else if (current is CustomYieldInstruction)
			{
				CustomYieldInstruction cy = (CustomYieldInstruction)current;
				a_co.m_wait_while = () => cy.keepWaiting;
			}
			else if (current is AsyncOperation)
			{
				AsyncOperation op = (AsyncOperation)current;
				a_co.m_wait_while = () => !op.isDone;
			}
			else if (current is Coroutine)
			{
				Coroutine other = (Coroutine)current;
				a_co.m_wait_while = () => !other.m_done;
			}
			else if (current is IEnumerator)
			{
				Coroutine nested = new Coroutine();
				nested.m_owner = a_co.m_owner;
				nested.m_routine = (IEnumerator)current;
				s_coroutines.Add(nested);
				step(nested);
				a_co.m_wait_while = () => !nested.m_done;
			}
		}

		static void run_coroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done)
					continue;
				if (co.m_owner.m_destroyed)
				{
					co.m_done = true;
					continue;
				}
				if (Time.s_frame < co.m_resume_frame || Time.s_time + 1e-6 < co.m_resume_time)
					continue;
				if (co.m_wait_while != null && co.m_wait_while())
					continue;
				step(co);
			}
		}

		internal static void stop_all_coroutines(MonoBehaviour a_mb)
		{
			foreach (Coroutine co in s_coroutines)
				if (ReferenceEquals(co.m_owner, a_mb))
					co.m_done = true;
		}

		// ---- invoke ----

		internal static void add_invoke(MonoBehaviour a_mb, string a_method, float a_time, float a_rate)
		{
			if (a_mb.m_destroyed)
				return;
			InvokeEntry e = new InvokeEntry();
			e.owner = a_mb;
			e.method = a_method;
			e.due = now() + a_time;
			e.rate = a_rate;
			s_invokes.Add(e);
		}

		internal static void cancel_invoke(MonoBehaviour a_mb, string a_method)
		{
			foreach (InvokeEntry e in s_invokes)
				if (ReferenceEquals(e.owner, a_mb) && (a_method == null || e.method == a_method))
					e.cancelled = true;
		}

		static void run_invokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.cancelled)
					continue;
				if (e.owner.m_destroyed)
				{
					e.cancelled = true;
					continue;
				}
				if (Time.s_time + 1e-6 < e.due)
					continue;
				// A repeat rate of 0 or less makes the call run once here, like Invoke; Unity
				// rejects such a rate in InvokeRepeating.
				if (e.rate > 0f)
					e.due += e.rate;
				else
					e.cancelled = true;
				MethodInfo m = find_method(e.owner.GetType(), e.method, 0);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
				else
					invoke(e.owner, m, null);
			}
		}

		// ---- the frame ----

		static bool updatable(MonoBehaviour a_mb)
		{
			return !a_mb.m_destroyed && a_mb.m_enabled_live && a_mb.enabled && a_mb.gameObject.activeInHierarchy;
		}

		/// <summary>Start (once, not in the frame the script was added) then the message, for every live script.</summary>
		static void run_pass(string a_message)
		{
			foreach (Component c in s_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !updatable(mb))
					continue;
				if (!mb.m_started)
				{
					if (mb.m_added_frame >= Time.s_frame)
						continue;
					mb.m_started = true;
					call(mb, "Start");
					if (!updatable(mb))
						continue;
				}
				if (a_message != null)
					call(mb, a_message);
			}
		}

		static void physics_step()
		{
			foreach (Component c in s_components.ToArray())
			{
				Rigidbody2D rb = c as Rigidbody2D;
				if (rb != null && !rb.m_destroyed && rb.gameObject.activeInHierarchy && !is_asset(rb.gameObject))
					rb.fixed_step(EngineLoop.frame_time);
			}
			check_triggers();
		}

		static bool box_live(BoxCollider a_b)
		{
			return !a_b.m_destroyed && a_b.enabled && a_b.gameObject.activeInHierarchy && !is_asset(a_b.gameObject);
		}

		/// <summary>Axis-aligned boxes: size times world scale, around the world position of center.
		/// A pair that starts overlapping gets OnTriggerEnter on both sides, one that stops, OnTriggerExit.</summary>
		static void check_triggers()
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (Component c in s_components)
			{
				BoxCollider b = c as BoxCollider;
				if (b != null && box_live(b))
					boxes.Add(b);
			}
			int n = boxes.Count;
			Vector3[] centers = new Vector3[n];
			Vector3[] halves = new Vector3[n];
			for (int i = 0; i < n; i++)
			{
				centers[i] = boxes[i].transform.TransformPoint(boxes[i].center);
				Vector3 s = Vector3.Scale(boxes[i].size, boxes[i].transform.lossyScale);
				halves[i] = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
			}
			HashSet<KeyValuePair<long, long>> touching = new HashSet<KeyValuePair<long, long>>();
			List<KeyValuePair<BoxCollider, BoxCollider>> entered = new List<KeyValuePair<BoxCollider, BoxCollider>>();
			for (int i = 0; i < n; i++)
			{
				for (int j = i + 1; j < n; j++)
				{
					if (ReferenceEquals(boxes[i].gameObject, boxes[j].gameObject))
						continue;
					Vector3 d = centers[i] - centers[j];
					Vector3 h = halves[i] + halves[j];
					const float eps = 1e-5f;
					// Only the world-axis extents are compared, so rotation is ignored, unlike
					// Unity's oriented boxes. Any two live boxes on different objects count, with
					// none of the isTrigger, Rigidbody or layer checks that Unity makes, and a gap
					// of up to 1e-5 still counts as overlap (two unit boxes 1.000005 apart enter).
					if (Math.Abs(d.x) > h.x + eps || Math.Abs(d.y) > h.y + eps || Math.Abs(d.z) > h.z + eps)
						continue;
					KeyValuePair<long, long> key = new KeyValuePair<long, long>(boxes[i].m_order, boxes[j].m_order);
					touching.Add(key);
					if (!s_contacts.ContainsKey(key))
					{
						KeyValuePair<BoxCollider, BoxCollider> pair = new KeyValuePair<BoxCollider, BoxCollider>(boxes[i], boxes[j]);
						s_contacts[key] = pair;
						entered.Add(pair);
					}
				}
			}
			List<KeyValuePair<BoxCollider, BoxCollider>> exited = new List<KeyValuePair<BoxCollider, BoxCollider>>();
			foreach (KeyValuePair<long, long> key in new List<KeyValuePair<long, long>>(s_contacts.Keys))
			{
				if (touching.Contains(key))
					continue;
				KeyValuePair<BoxCollider, BoxCollider> pair = s_contacts[key];
				s_contacts.Remove(key);
				// Like the engine, a box switched off or destroyed inside another sends no exit.
				if (box_live(pair.Key) && box_live(pair.Value))
					exited.Add(pair);
			}
			// Only enter and exit are sent; Unity also sends OnTriggerStay on every physics step
			// while a pair overlaps.
			foreach (KeyValuePair<BoxCollider, BoxCollider> pair in entered)
			{
				send_trigger(pair.Key, "OnTriggerEnter", pair.Value);
				send_trigger(pair.Value, "OnTriggerEnter", pair.Key);
			}
			foreach (KeyValuePair<BoxCollider, BoxCollider> pair in exited)
			{
				send_trigger(pair.Key, "OnTriggerExit", pair.Value);
				send_trigger(pair.Value, "OnTriggerExit", pair.Key);
			}
		}

		static void send_trigger(Collider a_to, string a_message, Collider a_other)
		{
			if (a_to.m_destroyed)
				return;
			foreach (Component c in a_to.gameObject.m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed)
					call1(c, a_message, a_other);
		}

		static void step_async()
		{
			foreach (AsyncOperation op in s_async.ToArray())
			{
				if (op.step())
					s_async.Remove(op);
			}
		}

		static void wait_for_www()
		{
			// A request is answered within the frame after it was made, so game time and the
			// network do not race.
			foreach (WWW w in s_www.ToArray())
				w.wait();
			s_www.RemoveAll(w => w.isDone);
		}

		internal static void frame()
		{
			Time.s_frame++;
			Input.begin_frame();
			// Every frame lasts exactly frame_time of real time, so deltaTime is 0.02 s times
			// timeScale; in Unity these follow the real length of each frame.
			Time.s_unscaled_delta = EngineLoop.frame_time;
			Time.s_realtime += EngineLoop.frame_time;
			Time.s_delta = EngineLoop.frame_time * Time.timeScale;
			Time.s_time += Time.s_delta;

			run_pass(null);
			double step = EngineLoop.frame_time;
			// The fixed step is the constant frame_time. At timeScale 1 there is one FixedUpdate
			// pass per frame. At 2 there are two, as game time gains 0.04 s. At 0.5 game time
			// gains 0.01 s, so fixed time catches up only every second frame. At 0 there is none.
			while (Time.s_fixed_time + step <= Time.s_time + 1e-7)
			{
				Time.s_fixed_time += step;
				Time.s_in_fixed = true;
				try
				{
					run_pass("FixedUpdate");
					physics_step();
				}
				finally
				{
					Time.s_in_fixed = false;
				}
			}
			run_pass("Update");
			wait_for_www();
			step_async();
			run_coroutines();
			run_invokes();
			run_pass("LateUpdate");
			destroy_pending();
			sweep();
		}
	}
}
