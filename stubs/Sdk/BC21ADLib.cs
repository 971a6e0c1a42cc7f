// Stand-in for the maker's BC21ADLib ad library (not served by any registry): records each call's name.
using System.Collections.Generic;
using UnityEngine;

public static class BC21ADLib {
	public enum Domain { _7DAY }
	public enum Orientation { portrait, landscape }
	public enum AniType { none }

	public static List<string> calls = new List<string>();

	public static void Reset() {
		calls.Clear();
	}

	public static void Init(Domain domain, Orientation orientation, Vector2 size, bool a, bool b, SystemLanguage language) {
		calls.Add("Init");
	}

	public static void HideADIcon() {
		calls.Add("HideADIcon");
	}

	public static void ReqADMid(AniType type) {
		calls.Add("ReqADMid");
	}

	public static void ReqADEnd() {
		calls.Add("ReqADEnd");
	}
}
