// Stand-in for NGUI's Localization: reads the CSV table (first row "KEY" and the language names,
// then one row per key with its text in each language) and looks keys up in the selected language.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, Dictionary<string, string>> s_Texts = new Dictionary<string, Dictionary<string, string>>();
	static string s_Language;

	/// <summary>
	/// The column that Get reads; the first language of the table until one is set.
	/// </summary>
	public static string language
	{
		get { return s_Language; }
		set { s_Language = value; }
	}

	/// <summary>
	/// Loads the table; merge keeps the keys already loaded (a new row replaces the same key).
	/// </summary>
	public static void LoadCSV(TextAsset asset, bool merge)
	{
		if (!merge) s_Texts.Clear();
		List<List<string>> rows = ReadCSV(asset.text);
		if (rows.Count == 0) return;

		List<string> header = rows[0];
		for (int col = 1; col < header.Count; ++col)
		{
			if (!s_Texts.ContainsKey(header[col])) s_Texts[header[col]] = new Dictionary<string, string>();
			if (s_Language == null) s_Language = header[col];
		}

		for (int r = 1; r < rows.Count; ++r)
		{
			List<string> row = rows[r];
			if (row[0].Length == 0) continue;
			for (int col = 1; col < header.Count && col < row.Count; ++col)
			{
				s_Texts[header[col]][row[0]] = row[col];
			}
		}
	}

	/// <summary>
	/// The key's text in the current language, or the key itself when it has none.
	/// </summary>
	public static string Get(string key)
	{
		Dictionary<string, string> texts;
		string text;
		if (s_Language != null && s_Texts.TryGetValue(s_Language, out texts) && texts.TryGetValue(key, out text)) return text;
		return key;
	}

	/// <summary>
	/// Splits CSV text into rows of fields; quoted fields may hold commas, line breaks and "" quotes.
	/// </summary>
	static List<List<string>> ReadCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;

		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') field.Append(text[++i]);
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',')
			{
				row.Add(field.ToString());
				field.Length = 0;
			}
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ++i;
				row.Add(field.ToString());
				field.Length = 0;
				rows.Add(row);
				row = new List<string>();
			}
			else field.Append(c);
		}
		if (field.Length > 0 || row.Count > 0)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
