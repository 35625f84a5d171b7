// Stand-in for the Android plug-in (Stan's Assets): ANMiniJSON.Json.Serialize, writing JSON.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace ANMiniJSON {
	public static class Json {
		public static string Serialize(object a_value) {
			StringBuilder sb = new StringBuilder();
			write(sb, a_value);
			return sb.ToString();
		}

		static void write(StringBuilder a_sb, object a_value) {
			if (a_value == null) {
				a_sb.Append("null");
			} else if (a_value is string || a_value is char) {
				write_string(a_sb, a_value.ToString());
			} else if (a_value is bool) {
				a_sb.Append((bool)a_value ? "true" : "false");
			} else if (a_value is IDictionary) {
				IDictionary dict = (IDictionary)a_value;
				a_sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry e in dict) {
					if (!first) {
						a_sb.Append(',');
					}
					first = false;
					write_string(a_sb, e.Key.ToString());
					a_sb.Append(':');
					write(a_sb, e.Value);
				}
				a_sb.Append('}');
			} else if (a_value is IEnumerable) {
				a_sb.Append('[');
				bool first = true;
				foreach (object item in (IEnumerable)a_value) {
					if (!first) {
						a_sb.Append(',');
					}
					first = false;
					write(a_sb, item);
				}
				a_sb.Append(']');
			} else if (a_value is float || a_value is double || a_value is decimal) {
				// MiniJSON writes a float in its own "R" form, so 0.1f comes out as 0.1. Here a
				// float goes through double first, so 0.1f comes out as 0.10000000149011612.
				a_sb.Append(Convert.ToDouble(a_value).ToString("R", CultureInfo.InvariantCulture));
			} else if (a_value is IConvertible && a_value.GetType().IsPrimitive) {
				a_sb.Append(Convert.ToString(a_value, CultureInfo.InvariantCulture));
			} else {
				write_string(a_sb, a_value.ToString());
			}
		}

		static void write_string(StringBuilder a_sb, string a_str) {
			a_sb.Append('"');
			foreach (char c in a_str) {
				switch (c) {
				case '"': a_sb.Append("\\\""); break;
				case '\\': a_sb.Append("\\\\"); break;
				case '\b': a_sb.Append("\\b"); break;
				case '\f': a_sb.Append("\\f"); break;
				case '\n': a_sb.Append("\\n"); break;
				case '\r': a_sb.Append("\\r"); break;
				case '\t': a_sb.Append("\\t"); break;
				default:
					if (c < ' ') {
						a_sb.Append("\\u").Append(((int)c).ToString("x4"));
					} else {
						a_sb.Append(c);
					}
					break;
				}
			}
			a_sb.Append('"');
		}
	}
}
