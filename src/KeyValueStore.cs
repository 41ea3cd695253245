using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Named text values of the licence store, kept in the order they were first set. ToText writes
/// one <c>key=value</c> line per pair with backslash escapes (<c>\\</c>, <c>\=</c>, <c>\n</c>,
/// <c>\r</c>), and LoadText reads that text back. A missing key reads as an empty string.
/// </summary>
internal sealed class KeyValueStore
{
	private readonly List<string> keys = new List<string>();
	private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.Ordinal);

	public string GetValue(string key)
	{
		string value;
		if (values.TryGetValue(key, out value))
		{
			return value;
		}
		return string.Empty;
	}

	/// <summary>
	/// Null is kept as an empty string.
	/// </summary>
	public void SetValue(string key, string value)
	{
		if (!values.ContainsKey(key))
		{
			keys.Add(key);
		}
		values[key] = value ?? string.Empty;
	}

	public string ToText()
	{
		StringBuilder builder = new StringBuilder();
		foreach (string key in keys)
		{
			builder.Append(Escape(key)).Append('=').Append(Escape(values[key])).Append('\n');
		}
		return builder.ToString();
	}

	/// <summary>
	/// Replaces the pairs with those of the text; blank lines are skipped, and a line without an
	/// unescaped '=' or with a broken escape throws FormatException.
	/// </summary>
	public void LoadText(string text)
	{
		if (text == null)
		{
			throw new ArgumentNullException("text");
		}
		keys.Clear();
		values.Clear();
		foreach (string rawLine in text.Split('\n'))
		{
			string line = rawLine.TrimEnd('\r');
			if (line.Length == 0)
			{
				continue;
			}
			int separator = FindSeparator(line);
			if (separator < 0)
			{
				throw new FormatException("A line has no '=': " + line);
			}
			SetValue(Unescape(line.Substring(0, separator)), Unescape(line.Substring(separator + 1)));
		}
	}

	private static int FindSeparator(string line)
	{
		for (int i = 0; i < line.Length; i++)
		{
			if (line[i] == '\\')
			{
				i++;
			}
			else if (line[i] == '=')
			{
				return i;
			}
		}
		return -1;
	}

	private static string Escape(string text)
	{
		StringBuilder builder = new StringBuilder(text.Length);
		foreach (char c in text)
		{
			switch (c)
			{
			case '\\':
				builder.Append("\\\\");
				break;
			case '=':
				builder.Append("\\=");
				break;
			case '\n':
				builder.Append("\\n");
				break;
			case '\r':
				builder.Append("\\r");
				break;
			default:
				builder.Append(c);
				break;
			}
		}
		return builder.ToString();
	}

	private static string Unescape(string text)
	{
		StringBuilder builder = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c != '\\')
			{
				builder.Append(c);
				continue;
			}
			if (++i == text.Length)
			{
				throw new FormatException("The text ends inside an escape.");
			}
			switch (text[i])
			{
			case '\\':
				builder.Append('\\');
				break;
			case '=':
				builder.Append('=');
				break;
			case 'n':
				builder.Append('\n');
				break;
			case 'r':
				builder.Append('\r');
				break;
			default:
				throw new FormatException("Unknown escape \\" + text[i] + ".");
			}
		}
		return builder.ToString();
	}
}
