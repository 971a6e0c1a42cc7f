// Stand-in for the maker's PelraRaPlugin device helper (not served by any registry): the device language code.
using UnityEngine;

public class PelraRaPlugin {
	static PelraRaPlugin mInstance;

	public static PelraRaPlugin Instance {
		get { return mInstance ?? (mInstance = new PelraRaPlugin()); }
	}

	// Read from Application.systemLanguage each time.
	public string language {
		get {
			switch (Application.systemLanguage) {
				case SystemLanguage.Japanese: return "ja";
				case SystemLanguage.Korean: return "ko";
				case SystemLanguage.Chinese:
				case SystemLanguage.ChineseTraditional: return "zh";
				default: return "en";
			}
		}
	}
}
