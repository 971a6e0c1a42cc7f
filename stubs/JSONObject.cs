// Stand-in for the JSONObject plug-in (not served by any registry) over System.Text.Json: only what the game calls.
using System;
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject {
	readonly JsonElement mElement;
	readonly bool mValid;

	// A text that does not parse gives an object of no type: its members read null (or 0) and nothing throws.
	public JSONObject(string text) {
		try {
			using (JsonDocument doc = JsonDocument.Parse(text ?? "")) {
				mElement = doc.RootElement.Clone();
				mValid = true;
			}
		} catch (Exception) {
			mValid = false;
		}
	}

	JSONObject(JsonElement element) {
		mElement = element;
		mValid = true;
	}

	JsonValueKind Kind {
		get { return mValid ? mElement.ValueKind : JsonValueKind.Undefined; }
	}

	public JSONObject this[string key] {
		get {
			JsonElement v;
			if (Kind == JsonValueKind.Object && key != null && mElement.TryGetProperty(key, out v)) {
				return new JSONObject(v);
			}
			return null;
		}
	}

	public JSONObject this[int index] {
		get {
			if (Kind == JsonValueKind.Array && index >= 0 && index < mElement.GetArrayLength()) {
				return new JSONObject(mElement[index]);
			}
			return null;
		}
	}

	public string str {
		get { return Kind == JsonValueKind.String ? mElement.GetString() : null; }
	}

	public float n {
		get {
			double d;
			return Kind == JsonValueKind.Number && mElement.TryGetDouble(out d) ? (float)d : 0f;
		}
	}

	public List<JSONObject> list {
		get {
			if (Kind != JsonValueKind.Array) {
				return null;
			}
			List<JSONObject> items = new List<JSONObject>();
			foreach (JsonElement e in mElement.EnumerateArray()) {
				items.Add(new JSONObject(e));
			}
			return items;
		}
	}

	// The raw JSON text (a number prints as written, e.g. 10000; a string keeps its quotes); "" when the text did not parse.
	public override string ToString() {
		return mValid ? mElement.GetRawText() : "";
	}
}
