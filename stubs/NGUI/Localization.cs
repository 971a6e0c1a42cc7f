// Stand-in for NGUI's Localization (plug-in not served by any registry): reads Resources/Localization (CSV "KEY,TW,JP") once.
using System.Collections.Generic;
using UnityEngine;

public static class Localization {
	static Dictionary<string, string[]> mDict;
	static List<string> mLanguages;

	public static string language { get; set; }

	// The current language's column for key; a missing key gives the key.
	public static string Get(string key, bool warnIfMissing = true) {
		if (mDict == null) {
			Load();
		}
		string[] values;
		if (key != null && mDict.TryGetValue(key, out values)) {
			return values[mLanguages.IndexOf(language)];
		}
		if (warnIfMissing) {
			Debug.LogWarning("Localization key not found: '" + key + "'");
		}
		return key;
	}

	// One row a line, the key and one column a language, no quotes.
	static void Load() {
		mDict = new Dictionary<string, string[]>();
		string[] lines = Resources.Load<TextAsset>("Localization").text.Split('\n');
		mLanguages = new List<string>(lines[0].Split(','));
		for (int i = 1; i < lines.Length; i++) {
			string[] cells = lines[i].Split(',');
			if (cells.Length > 1) {
				mDict[cells[0]] = cells;
			}
		}
	}
}
