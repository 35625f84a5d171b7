// The start (host/): loads the scenes as the engine would and runs the typed commands (one a line):
// tap, set, axis, key, wait, show, network, pause, resume, quit; "#" comments and blank lines do nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
	public static class GameHost
	{
		/// <summary>
		/// Covers public and non-public, instance and static members, so that tap, set and read can
		/// reach private methods, fields and properties as well as public ones.
		/// </summary>
		const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		/// <summary>
		/// build_game reads GameScene.url when EngineLoop runs it, so the url is stored before any
		/// scene can load. The prefab is registered before "0_Loading" loads.
		/// </summary>
		public static void start(string a_url, string a_dataPath, SystemLanguage a_lang)
		{
			EngineLoop.Reset(a_dataPath, a_lang);
			GameScene.url = a_url;
			EngineLoop.RegisterScene("0_Loading", GameScene.build_loading);
			EngineLoop.RegisterScene("1_Game", GameScene.build_game);
			GameScene.register_prefabs();
			EngineLoop.LoadScene("0_Loading");
		}

		/// <summary>
		/// Every failure comes back as a string starting "error: " and nothing is thrown to the
		/// caller. Commands with no output return "", and the input loop prints nothing for them.
		/// For example, "axis Horizontal 0.5" calls set_axis("Horizontal", 0.5f) and returns "".
		/// </summary>
		public static string run_command(string a_line)
		{
			// A null line is treated like an empty one.
			string line = a_line == null ? "" : a_line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				return "";
			// A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps, so
			// "tap  A   b" gives exactly three words.
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (w[0])
				{
					case "tap":
						return tap(w[1], w[2], w.Skip(3).ToArray());
					// The value is every word after the member, joined again with single spaces,
					// so "set X m_text Hello  world" stores "Hello world".
					case "set":
						set(w[1], w[2], string.Join(" ", w.Skip(3)));
						return "";
					case "axis":
						// Invariant culture, so "0.5" parses the same whatever the machine's
						// locale is.
						CnControls.CnInputManager.set_axis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture));
						return "";
					case "key":
						// Case is ignored, so "space" and "Space" give the same KeyCode.
						Input.press_key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
						return "";
					case "wait":
						EngineLoop.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
						return "";
					case "show":
						return show();
					case "network": // the device's network switch
						// Any word other than "on" or "off" throws, and the reply becomes "error:
						// network on|off".
						Application.internetReachability = w[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork
							: w[1] == "off" ? NetworkReachability.NotReachable : throw new Exception("network on|off");
						return "";
					case "pause":
						EngineLoop.Pause(true);
						return "";
					case "resume":
						EngineLoop.Pause(false);
						return "";
					case "quit":
						EngineLoop.Quit();
						return "";
				}
				// Reached only when no case matched the first word.
				return "error: unknown command " + w[0];
			}
			catch (TargetInvocationException e)
			{
				// Reflection wraps an exception thrown inside an invoked method. The inner
				// exception is appended whole, with its type and stack trace, rather than the
				// wrapper's message.
				return "error: " + e.InnerException;
			}
			catch (Exception e)
			{
				// Also catches missing words (for example "tap" alone fails on w[1]), parse
				// failures and the messages thrown by tap, set and find_instance.
				return "error: " + e.Message;
			}
		}

		// ---------------------------------------------------------------- tap / set
		static Type find_type(string a_name)
		{
			// Matches by simple name in the assembly that defines G_SCENE. The first match wins,
			// and it returns null when nothing matches.
			return typeof(G_SCENE).Assembly.GetTypes().FirstOrDefault(t => t.Name == a_name);
		}

		// The active instance of a component type; else the type's static instance (inactive objects).
		static object find_instance(Type a_type)
		{
			// Only active objects are found, and when there are several the first is used.
			UnityEngine.Object[] found = UnityEngine.Object.FindObjectsOfType(a_type);
			if (found.Length > 0)
				return found[0];
			// The lowercase "instance" field is tried before "Instance".
			FieldInfo f = a_type.GetField("instance", any) ?? a_type.GetField("Instance", any);
			object inst = f == null ? null : f.GetValue(null);
			if (inst == null)
				throw new Exception("no active " + a_type.Name);
			return inst;
		}

		/// <summary>
		/// Overloads with the right parameter count are tried in GetMethods order, and the first
		/// whose arguments all convert is invoked. For example, with Foo(int) and Foo(string),
		/// "abc" fails the int conversion and the string overload runs.
		/// </summary>
		static string tap(string a_comp, string a_method, string[] a_args)
		{
			Type type = find_type(a_comp) ?? throw new Exception("no component " + a_comp);
			object target = find_instance(type);
			// Holds the last reason. It stays "no method ..." when no overload has that count;
			// otherwise it becomes the last conversion error.
			string why = "no method " + a_comp + "." + a_method + " taking " + a_args.Length + " argument(s)";
			foreach (MethodInfo m in type.GetMethods(any).Where(m => m.Name == a_method && m.GetParameters().Length == a_args.Length))
			{
				object[] args;
				try
				{
					args = m.GetParameters().Select((p, i) => convert(a_args[i], p.ParameterType)).ToArray();
				}
				catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException)
				{
					// Only conversion errors move on to the next overload. Any other exception
					// from convert, such as "no active X" from read, leaves tap at once.
					why = "bad argument for " + a_comp + "." + a_method + ": " + e.Message;
					continue;
				}
				// Static methods get no target. An exception inside the method arrives wrapped in
				// TargetInvocationException, which run_command unwraps.
				object r = m.Invoke(m.IsStatic ? null : target, args);
				// Void methods and null results give "", so nothing is printed for them.
				return r == null || m.ReturnType == typeof(void) ? "" : r.ToString();
			}
			throw new Exception(why);
		}

		/// <summary>
		/// A field is looked up before a property, so a field wins over a property of the same
		/// name. For a static field the target is ignored.
		/// </summary>
		static void set(string a_comp, string a_member, string a_value)
		{
			Type type = find_type(a_comp) ?? throw new Exception("no component " + a_comp);
			object target = find_instance(type);
			FieldInfo f = type.GetField(a_member, any);
			if (f != null)
			{
				f.SetValue(target, convert(a_value, f.FieldType));
				return;
			}
			PropertyInfo p = type.GetProperty(a_member, any) ?? throw new Exception("no member " + a_comp + "." + a_member);
			p.SetValue(target, convert(a_value, p.PropertyType));
		}

		// An argument as a parameter type wants it: "Component.member" is read from the scene,
		// "a,b,c" fills an ArrayList (ints where they parse), else int/float/string/bool/enums.
		static object convert(string a_arg, Type a_type)
		{
			int dot = a_arg.IndexOf('.');
			// The text counts as a reference only when it starts with a letter and the dot is not
			// first, so "0.5" stays a number. Text like "abc.d" whose prefix names no type falls
			// through as ordinary text.
			if (dot > 0 && char.IsLetter(a_arg[0]))
			{
				Type type = find_type(a_arg.Substring(0, dot));
				if (type != null)
				{
					object v = read(type, a_arg.Substring(dot + 1));
					// A value that already fits is returned as it is. Otherwise it is rendered in
					// invariant culture and converted again; an int 3 read for a float parameter
					// becomes "3" and then 3f.
					return v == null || a_type.IsInstanceOfType(v) ? v : convert(Convert.ToString(v, CultureInfo.InvariantCulture), a_type);
				}
			}
			if (a_type == typeof(string))
				return a_arg;
			if (a_type == typeof(ArrayList))
			{
				ArrayList list = new ArrayList();
				foreach (string s in a_arg.Split(','))
				{
					int n;
					// "1,x,3" gives the list [1, "x", 3].
					list.Add(int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? (object)n : s);
				}
				return list;
			}
			if (a_type.IsEnum)
				return Enum.Parse(a_type, a_arg, true);
			// A string parameter has already returned above, so "null" there stays the text
			// "null".
			if (a_arg == "null" && !a_type.IsValueType)
				return null;
			// This handles numbers and booleans ("true", "False"). A type that cannot be converted
			// raises InvalidCastException, which tap treats as a reason to try the next overload.
			return Convert.ChangeType(a_arg, a_type, CultureInfo.InvariantCulture);
		}

		static object read(Type a_type, string a_member)
		{
			// An active or static instance is needed even when the member itself is static.
			object target = find_instance(a_type);
			FieldInfo f = a_type.GetField(a_member, any);
			if (f != null)
				return f.GetValue(f.IsStatic ? null : target);
			PropertyInfo p = a_type.GetProperty(a_member, any) ?? throw new Exception("no member " + a_type.Name + "." + a_member);
			return p.GetValue(target);
		}

		// ---------------------------------------------------------------- show
		// Each active object showing something, in hierarchy order, by its path; then the music.
		static string show()
		{
			List<GameObject> shown = new List<GameObject>();
			// Only active widgets are found. An object with two widget kinds appears twice in
			// shown, and the set removes the duplicate for lookups.
			shown.AddRange(UnityEngine.Object.FindObjectsOfType<UILabel>().Select(c => c.gameObject));
			shown.AddRange(UnityEngine.Object.FindObjectsOfType<UISprite>().Select(c => c.gameObject));
			shown.AddRange(UnityEngine.Object.FindObjectsOfType<UISlider>().Select(c => c.gameObject));
			shown.AddRange(UnityEngine.Object.FindObjectsOfType<UIToggle>().Select(c => c.gameObject));
			HashSet<GameObject> set = new HashSet<GameObject>(shown);
			// Roots keep the order in which they were first met, so whole trees print in find
			// order and each tree prints in hierarchy order.
			List<Transform> roots = new List<Transform>();
			foreach (GameObject go in shown)
			{
				Transform t = go.transform;
				while (t.parent != null)
					t = t.parent;
				if (!roots.Contains(t))
					roots.Add(t);
			}
			StringBuilder sb = new StringBuilder();
			foreach (Transform r in roots)
				show_tree(r, "", set, sb);
			// Lists every playing source that has a clip, by clip name.
			List<string> music = UnityEngine.Object.FindObjectsOfType<AudioSource>()
				.Where(a => a.isPlaying && a.clip != null).Select(a => a.clip.name).ToList();
			sb.Append("music: ").Append(music.Count == 0 ? "(none)" : string.Join(", ", music)).Append('\n');
			// The music line always comes last; only the final newline is trimmed.
			return sb.ToString().TrimEnd('\n');
		}

		static void show_tree(Transform a_t, string a_path, HashSet<GameObject> a_shown, StringBuilder a_sb)
		{
			GameObject go = a_t.gameObject;
			// An inactive object hides its whole subtree, so the recursion stops there.
			if (!go.activeInHierarchy)
				return;
			// Names are joined with "/", for example "UI Root/1_Lobby/top/nick_0".
			string path = a_path.Length == 0 ? go.name : a_path + "/" + go.name;
			if (a_shown.Contains(go))
			{
				List<string> parts = new List<string>();
				UILabel label = go.GetComponent<UILabel>();
				if (label != null && label.text != "")
					parts.Add("\"" + label.text + "\"");
				UISprite sprite = go.GetComponent<UISprite>();
				// A sprite is listed when it has a name or is partly filled. The fill uses "0.##",
				// so 0.456 prints "0.46".
				if (sprite != null && (sprite.spriteName != "" || sprite.fillAmount < 1f))
					parts.Add("sprite " + sprite.spriteName + (sprite.fillAmount < 1f ? " fill " + sprite.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : ""));
				UISlider slider = go.GetComponent<UISlider>();
				if (slider != null)
					parts.Add("slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
				UIToggle toggle = go.GetComponent<UIToggle>();
				if (toggle != null)
					parts.Add("toggle " + (toggle.value ? "on" : "off"));
				// A widget object that shows nothing, such as an empty label, prints no line, but
				// its children are still visited.
				if (parts.Count > 0)
					a_sb.Append(path).Append(": ").Append(string.Join(", ", parts)).Append('\n');
			}
			for (int i = 0; i < a_t.childCount; i++)
				show_tree(a_t.GetChild(i), path, a_shown, a_sb);
		}
	}
}
