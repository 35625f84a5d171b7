// Replacement for the JSONObject library (global namespace): one JSON value. An object keeps named
// fields in the order added (AddField, GetField, RemoveField); an array keeps unnamed items (Add).
// Both are read by position with the int indexer and Count. Numbers read as `i` (long) or `n`
// (float), strings as `str`, booleans as `b`.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;
	public long i;
	public float n;
	public bool b;

	public JSONObject()
	{
	}

	public JSONObject(Type a_type)
	{
		type = a_type;
	}

	public JSONObject(long a_value)
	{
		type = Type.NUMBER;
		i = a_value;
		n = a_value;
	}

	public JSONObject(string a_value)
	{
		type = Type.STRING;
		str = a_value;
	}

	public int Count
	{
		get { return list.Count; }
	}

	public JSONObject this[int a_index]
	{
		get { return a_index >= 0 && a_index < list.Count ? list[a_index] : null; }
		set { list[a_index] = value; }
	}

	// Appends an item (the value becomes an array unless it is already an object).
	public void Add(JSONObject a_item)
	{
		if (type != Type.OBJECT)
			type = Type.ARRAY;
		list.Add(a_item);
		keys.Add(null);
	}

	public void AddField(string a_key, int a_value) { AddField(a_key, new JSONObject((long)a_value)); }
	public void AddField(string a_key, string a_value) { AddField(a_key, a_value == null ? new JSONObject() : new JSONObject(a_value)); }

	// Adds a named field (the value becomes an object).
	public void AddField(string a_key, JSONObject a_value)
	{
		type = Type.OBJECT;
		list.Add(a_value);
		keys.Add(a_key);
	}

	// The field's value, or null when there is no such field.
	public JSONObject GetField(string a_key)
	{
		int at = a_key == null ? -1 : keys.IndexOf(a_key);
		return at < 0 ? null : list[at];
	}

	public void RemoveField(string a_key)
	{
		int at = a_key == null ? -1 : keys.IndexOf(a_key);
		if (at < 0)
			return;
		list.RemoveAt(at);
		keys.RemoveAt(at);
	}

	public void Clear()
	{
		list.Clear();
		keys.Clear();
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		write(sb);
		return sb.ToString();
	}

	void write(StringBuilder a_sb)
	{
		switch (type)
		{
		case Type.STRING:
			write_string(a_sb, str);
			break;
		case Type.NUMBER:
			a_sb.Append(n == i ? i.ToString(CultureInfo.InvariantCulture) : n.ToString("R", CultureInfo.InvariantCulture));
			break;
		case Type.BOOL:
			a_sb.Append(b ? "true" : "false");
			break;
		case Type.OBJECT:
		case Type.ARRAY:
			a_sb.Append(type == Type.OBJECT ? '{' : '[');
			for (int k = 0; k < list.Count; k++)
			{
				if (k > 0)
					a_sb.Append(',');
				if (type == Type.OBJECT)
				{
					write_string(a_sb, keys[k] ?? k.ToString());
					a_sb.Append(':');
				}
				if (list[k] == null)
					a_sb.Append("null");
				else
					list[k].write(a_sb);
			}
			a_sb.Append(type == Type.OBJECT ? '}' : ']');
			break;
		default:
			a_sb.Append("null");
			break;
		}
	}

	static void write_string(StringBuilder a_sb, string a_text)
	{
		a_sb.Append('"');
		foreach (char c in a_text ?? "")
		{
			if (c == '"' || c == '\\')
				a_sb.Append('\\').Append(c);
			else if (c == '\n')
				a_sb.Append("\\n");
			else if (c < ' ')
				a_sb.Append("\\u").Append(((int)c).ToString("x4"));
			else
				a_sb.Append(c);
		}
		a_sb.Append('"');
	}
}
