// Stand-in for NGUI's UIButton, UIGrid, UIPanel and UISlider (plug-in not served by any registry): only what the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour {
	public string normalSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// NGUI's tap message (the host sends it); a disabled button or a hidden object ignores taps.
	public void OnClick() {
		if (enabled && gameObject.activeInHierarchy) {
			EventDelegate.Execute(onClick);
		}
	}
}

public class UIGrid : MonoBehaviour {
}

public class UIPanel : MonoBehaviour {
	public Vector2 clipOffset;
}

public class UISlider : MonoBehaviour {
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	// Kept in 0..1; a different value runs onChange.
	public float value {
		get { return mValue; }
		set {
			float v = Math.Clamp(value, 0f, 1f);
			if (v == mValue) {
				return;
			}
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}
