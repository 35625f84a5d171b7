// Stand-in for the game engine (UnityEngine): PlayerPrefs, kept in the file prefs.txt in
// Application.persistentDataPath and written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
		static bool s_loaded;

		static string file_path { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		/// <summary>Re-reads the file: one "kind TAB key TAB value" a line (i int, f float, s string).</summary>
		internal static void load()
		{
			s_values.Clear();
			s_loaded = true;
			if (!File.Exists(file_path))
				return;
			foreach (string line in File.ReadAllLines(file_path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
					continue;
				string key = unescape(parts[1]);
				string value = unescape(parts[2]);
				if (parts[0] == "i")
					s_values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				else if (parts[0] == "f")
					s_values[key] = float.Parse(value, CultureInfo.InvariantCulture);
				else
					s_values[key] = value;
			}
		}

		static void ensure()
		{
			if (!s_loaded)
				load();
		}

		static string escape(string a_s) { return a_s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string unescape(string a_s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < a_s.Length; i++)
			{
				char c = a_s[i];
				if (c == '\\' && i + 1 < a_s.Length)
				{
					char n = a_s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

		public static void Save()
		{
			ensure();
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_values)
			{
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string value = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
					: Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(escape(kv.Key)).Append('\t').Append(escape(value)).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file_path, sb.ToString(), new UTF8Encoding(false));
		}

		static void set(string a_key, object a_value)
		{
			ensure();
			s_values[a_key] = a_value;
			// Each set rewrites the whole file through Save straight away, whereas Unity keeps
			// changes in memory until Save is called or the application quits.
			Save();
		}

		public static void SetInt(string a_key, int a_value) { set(a_key, a_value); }
		public static void SetString(string a_key, string a_value) { set(a_key, a_value ?? ""); }

		// A key stored as another kind reads as the default, like the engine.
		public static int GetInt(string a_key) { return GetInt(a_key, 0); }
		public static int GetInt(string a_key, int a_default)
		{
			ensure();
			object v;
			return s_values.TryGetValue(a_key, out v) && v is int ? (int)v : a_default;
		}

		public static string GetString(string a_key) { return GetString(a_key, ""); }
		public static string GetString(string a_key, string a_default)
		{
			ensure();
			object v;
			return s_values.TryGetValue(a_key, out v) && v is string ? (string)v : a_default;
		}

		public static bool HasKey(string a_key)
		{
			ensure();
			return s_values.ContainsKey(a_key);
		}

		public static void DeleteKey(string a_key)
		{
			ensure();
			// Deleting a key also writes the file at once here; in Unity the deletion stays in
			// memory until Save or quit.
			if (s_values.Remove(a_key))
				Save();
		}
	}
}
