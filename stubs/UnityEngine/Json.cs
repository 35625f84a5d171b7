// Stand-in for the game engine (UnityEngine): JsonUtility. Fills the public (and [SerializeField])
// fields of a class: strings, numbers, bools, enums, nested [Serializable] classes/structs, arrays and lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static T FromJson<T>(string a_json) { return (T)FromJson(a_json, typeof(T)); }

		static object FromJson(string a_json, Type a_type)
		{
			if (string.IsNullOrEmpty(a_json))
				return a_type.IsValueType ? Activator.CreateInstance(a_type) : null;
			JsonDocument doc;
			try
			{
				doc = JsonDocument.Parse(a_json, new JsonDocumentOptions { AllowTrailingCommas = true });
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message);
			}
			using (doc)
			{
				if (doc.RootElement.ValueKind != JsonValueKind.Object)
					throw new ArgumentException("JSON must represent an object type.");
				object target = Activator.CreateInstance(a_type, true);
				fill(target, doc.RootElement);
				return target;
			}
		}

		static IEnumerable<FieldInfo> fields(Type a_type)
		{
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = a_type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						list.Add(f);
				}
			}
			return list;
		}

		static void fill(object a_target, JsonElement a_obj)
		{
			foreach (FieldInfo f in fields(a_target.GetType()))
			{
				JsonElement e;
				if (!a_obj.TryGetProperty(f.Name, out e))
					continue;
				bool ok;
				object v = convert(e, f.FieldType, out ok);
				if (ok)
					f.SetValue(a_target, v);
			}
		}

		static bool serializable(Type a_type)
		{
			return a_type.IsDefined(typeof(SerializableAttribute), false) && !a_type.IsAbstract;
		}

		static object convert(JsonElement a_e, Type a_type, out bool a_ok)
		{
			a_ok = true;
			try
			{
				if (a_type == typeof(string))
				{
					if (a_e.ValueKind == JsonValueKind.String)
						return a_e.GetString();
					if (a_e.ValueKind == JsonValueKind.Null)
						return "";
					if (a_e.ValueKind == JsonValueKind.Number || a_e.ValueKind == JsonValueKind.True || a_e.ValueKind == JsonValueKind.False)
						return a_e.GetRawText();
					a_ok = false;
					return null;
				}
				if (a_type == typeof(bool))
				{
					if (a_e.ValueKind == JsonValueKind.True || a_e.ValueKind == JsonValueKind.False)
						return a_e.GetBoolean();
					if (a_e.ValueKind == JsonValueKind.Number)
						return a_e.GetDouble() != 0;
					if (a_e.ValueKind == JsonValueKind.String)
						return a_e.GetString() == "true" || a_e.GetString() == "1";
					a_ok = false;
					return null;
				}
				if (a_type.IsEnum)
				{
					double d;
					if (number(a_e, out d))
						return Enum.ToObject(a_type, (long)d);
					a_ok = false;
					return null;
				}
				if (a_type.IsPrimitive || a_type == typeof(decimal))
				{
					double d;
					if (!number(a_e, out d))
					{
						a_ok = false;
						return null;
					}
					if (a_type == typeof(float) || a_type == typeof(double) || a_type == typeof(decimal))
						return Convert.ChangeType(d, a_type, CultureInfo.InvariantCulture);
					return Convert.ChangeType(Math.Truncate(d), a_type, CultureInfo.InvariantCulture);
				}
				if (a_type.IsArray)
				{
					Type et = a_type.GetElementType();
					List<object> items = list(a_e, et);
					if (items == null)
					{
						a_ok = false;
						return null;
					}
					Array arr = Array.CreateInstance(et, items.Count);
					for (int i = 0; i < items.Count; i++)
						arr.SetValue(items[i], i);
					return arr;
				}
				if (a_type.IsGenericType && a_type.GetGenericTypeDefinition() == typeof(List<>))
				{
					Type et = a_type.GetGenericArguments()[0];
					List<object> items = list(a_e, et);
					if (items == null)
					{
						a_ok = false;
						return null;
					}
					IList l = (IList)Activator.CreateInstance(a_type);
					foreach (object o in items)
						l.Add(o);
					return l;
				}
				// Nested objects are filled only for types marked [Serializable]. The Vector3,
				// Quaternion and Color structs of this stub carry no such mark, so a field of one
				// of those types keeps its old value here, while Unity fills it from the JSON
				// object's x, y, z (or r, g, b, a) members.
				if (serializable(a_type) && a_e.ValueKind == JsonValueKind.Object)
				{
					object o = Activator.CreateInstance(a_type, true);
					fill(o, a_e);
					return o;
				}
			}
			catch (Exception)
			{
			}
			a_ok = false;
			return null;
		}

		static bool number(JsonElement a_e, out double a_d)
		{
			a_d = 0;
			if (a_e.ValueKind == JsonValueKind.Number)
				return a_e.TryGetDouble(out a_d);
			if (a_e.ValueKind == JsonValueKind.String)
				return double.TryParse(a_e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out a_d);
			if (a_e.ValueKind == JsonValueKind.True || a_e.ValueKind == JsonValueKind.False)
			{
				a_d = a_e.GetBoolean() ? 1 : 0;
				return true;
			}
			return false;
		}

		static List<object> list(JsonElement a_e, Type a_element)
		{
			if (a_e.ValueKind != JsonValueKind.Array)
				return null;
			if (a_element.IsClass && a_element != typeof(string) && !serializable(a_element))
				return new List<object>();
			List<object> items = new List<object>();
			foreach (JsonElement item in a_e.EnumerateArray())
			{
				bool ok;
				object v = convert(item, a_element, out ok);
				if (!ok)
					v = a_element.IsValueType ? Activator.CreateInstance(a_element) : null;
				items.Add(v);
			}
			return items;
		}
	}
}
