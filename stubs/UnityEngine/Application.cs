// Stand-in for the game engine (UnityEngine): Application, scenes (SceneManager, AsyncOperation),
// Resources, Screen, Input, Debug, Handheld and the engine's enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		IPhonePlayer = 8,
		Android = 11,
		tvOS = 31
	}

	// Every language a device can report, by the engine's names and numbers.
	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5,
		Chinese = 6, Czech = 7, Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12,
		Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Hungarian = 18,
		Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24,
		Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30,
		SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
		Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40,
		ChineseTraditional = 41, Unknown = 42
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "data");
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string identifier { get; } = "";

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineLoop.quit_requested = true;
		}

		public static void OpenURL(string a_url) { Debug.Log("Application.OpenURL: " + a_url); }

		public static AsyncOperation LoadLevelAsync(string a_name) { return SceneManagement.SceneManager.LoadSceneAsync(a_name); }
	}

	/// <summary>A scene load in progress: progress rises over a few frames, then the scene loads and isDone.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal Action m_complete;
		int m_steps;
		float m_progress;
		bool m_done;

		public bool allowSceneActivation = true;

		public bool isDone { get { return m_done; } }
		public float progress { get { return m_progress; } }

		internal AsyncOperation(Action a_complete) { m_complete = a_complete; }

		/// <summary>One frame of loading; true when finished.</summary>
		internal bool step()
		{
			if (m_done)
				return true;
			m_steps++;
			m_progress = Math.Min(0.9f, m_steps * 0.3f);
			if (m_steps < 4 || !allowSceneActivation)
				return false;
			if (m_complete != null)
				m_complete();
			m_progress = 1f;
			m_done = true;
			return true;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		internal static void reset() { s_cache.Clear(); }

		public static Object Load(string a_path) { return Load(a_path, null); }

		/// <summary>A prefab the host registered, a text asset from Resources/NAME.txt, or for an art
		/// type (Sprite, an atlas ...) a blank placeholder; null when nothing fits.</summary>
		public static Object Load(string a_path, Type a_type)
		{
			GameObject prefab;
			if (Engine.s_prefabs.TryGetValue(a_path, out prefab) && (a_type == null || a_type == typeof(GameObject) || a_type == typeof(Object)))
				return prefab;
			string key = a_path + "|" + (a_type == null ? "" : a_type.FullName);
			Object cached;
			if (s_cache.TryGetValue(key, out cached))
				return cached;
			Object found = null;
			if (a_type == null || a_type == typeof(TextAsset) || a_type == typeof(Object))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", a_path + ".txt");
				if (File.Exists(file))
				{
					found = new TextAsset(File.ReadAllText(file));
					found.name = Path.GetFileName(a_path);
				}
			}
			if (found == null && a_type != null && typeof(Object).IsAssignableFrom(a_type) && !a_type.IsAbstract
				&& !typeof(Component).IsAssignableFrom(a_type) && a_type != typeof(GameObject) && a_type != typeof(TextAsset)
				&& a_type != typeof(Object))
			{
				found = (Object)Activator.CreateInstance(a_type, true);
				found.name = Path.GetFileName(a_path);
			}
			if (found != null)
				s_cache[key] = found;
			return found;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public enum KeyCode
	{
		Escape = 27
	}

	/// <summary>Keys come only from the host: a key pressed with press_key is down during the next frame;
	/// pressed again for the frame after, it is held.</summary>
	public static class Input
	{
		static HashSet<KeyCode> s_pending = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_current = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_previous = new HashSet<KeyCode>();

		public static void press_key(KeyCode a_key) { s_pending.Add(a_key); }

		internal static void begin_frame()
		{
			s_previous = s_current;
			s_current = s_pending;
			s_pending = new HashSet<KeyCode>();
		}

		internal static void reset()
		{
			s_pending.Clear();
			s_current.Clear();
			s_previous.Clear();
		}

		/// <summary>Only in the first frame of a press: a key pressed in the frame before too is held.</summary>
		public static bool GetKeyDown(KeyCode a_key) { return s_current.Contains(a_key) && !s_previous.Contains(a_key); }
	}

	/// <summary>The engine's console: everything goes to standard output.</summary>
	public static class Debug
	{
		static readonly object s_lock = new object();

		static void write(string a_text)
		{
			lock (s_lock)
				Console.Out.WriteLine(a_text);
		}

		static string str(object a_message) { return a_message == null ? "Null" : a_message.ToString(); }

		public static void Log(object a_message) { write(str(a_message)); }
		public static void LogWarning(object a_message) { write("Warning: " + str(a_message)); }
		public static void LogError(object a_message) { write("Error: " + str(a_message)); }
		public static void LogException(Exception a_exception) { write("Exception: " + a_exception.GetType().Name + ": " + a_exception.Message + "\n" + a_exception.StackTrace); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string a_name)
		{
			if (!Engine.s_scenes.ContainsKey(a_name))
			{
				Debug.LogError("Scene '" + a_name + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			AsyncOperation op = new AsyncOperation(() => Engine.load_scene(a_name));
			Engine.s_async.Add(op);
			return op;
		}
	}
}
