// Stand-in for NGUI's Localization (plug-in not served by any registry): reads Resources/Localization (CSV "KEY,TW,JP") once.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization {
	static Dictionary<string, string[]> mDict;
	static List<string> mLanguages;

	public static string language { get; set; }

	// The current language's column for key (the first language when the current one has no column); a missing key gives the key.
	public static string Get(string key, bool warnIfMissing = true) {
		if (mDict == null) {
			Load();
		}
		string[] values;
		if (key != null && mDict.TryGetValue(key, out values)) {
			int col = mLanguages.IndexOf(language);
			if (col < 0) {
				col = 0;
			}
			if (col < values.Length) {
				return values[col];
			}
		}
		if (warnIfMissing) {
			Debug.LogWarning("Localization key not found: '" + key + "'");
		}
		return key;
	}

	static void Load() {
		mDict = new Dictionary<string, string[]>();
		mLanguages = new List<string>();
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null) {
			Debug.LogWarning("Localization: Resources/Localization not found");
			return;
		}
		string text = asset.text ?? "";
		if (text.Length > 0 && text[0] == '\uFEFF') {
			text = text.Substring(1);
		}
		List<List<string>> rows = ParseCsv(text);
		if (rows.Count == 0) {
			return;
		}
		for (int i = 1; i < rows[0].Count; i++) {
			mLanguages.Add(rows[0][i].Trim());
		}
		for (int r = 1; r < rows.Count; r++) {
			List<string> row = rows[r];
			string key = row[0].Trim();
			if (key.Length > 0 && !mDict.ContainsKey(key)) {
				mDict[key] = row.GetRange(1, row.Count - 1).ToArray();
			}
		}
	}

	// Comma-separated; a double-quoted field may hold commas, line breaks and doubled quotes.
	static List<List<string>> ParseCsv(string text) {
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++) {
			char c = text[i];
			if (quoted) {
				if (c != '"') {
					field.Append(c);
				} else if (i + 1 < text.Length && text[i + 1] == '"') {
					field.Append('"');
					i++;
				} else {
					quoted = false;
				}
			} else if (c == '"') {
				quoted = true;
			} else if (c == ',') {
				row.Add(field.ToString());
				field.Clear();
			} else if (c == '\r' || c == '\n') {
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') {
					i++;
				}
				row.Add(field.ToString());
				field.Clear();
				rows.Add(row);
				row = new List<string>();
			} else {
				field.Append(c);
			}
		}
		if (field.Length > 0 || row.Count > 0) {
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
