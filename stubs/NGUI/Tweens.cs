// Stand-in for NGUI's tweens UITweener, TweenAlpha, TweenPosition, TweenScale and TweenRotation (plug-in not served by any registry): only what the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;
	float mDelayLeft;
	bool mStarted;

	protected abstract void OnUpdate(float factor);

	public void ResetToBeginning() {
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	public void PlayForward() {
		mDirection = 1f;
		enabled = true;
	}

	// Each frame: wait out the delay (counted from the first frame after a start or reset), then advance and sample.
	public void Update() {
		float delta = Time.deltaTime;
		if (!mStarted) {
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f) {
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) {
				return;
			}
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}
		mFactor += duration > 0f ? mDirection * delta / duration : mDirection;

		if (style == Style.Loop) {
			mFactor -= (float)Math.Floor(mFactor);
		} else if (style == Style.PingPong) {
			if (mFactor > 1f) {
				mFactor = 2f - mFactor;
				mDirection = -mDirection;
			} else if (mFactor < 0f) {
				mFactor = -mFactor;
				mDirection = -mDirection;
			}
			mFactor = Math.Clamp(mFactor, 0f, 1f);
		} else if ((mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f)) {
			mFactor = Math.Clamp(mFactor, 0f, 1f);
			Finish();
			return;
		}
		OnUpdate(mFactor);
	}

	void Finish() {
		OnUpdate(mFactor);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	// Reuses the object's tween of type T (or adds one) and starts it from the beginning as a Once tween.
	// setup fills in from/to (and delay); with no duration and no delay the tween ends at once.
	protected static T Begin<T>(GameObject go, float duration, Action<T> setup = null) where T : UITweener {
		T comp = go.GetComponent<T>();
		if (comp == null) {
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.delay = 0f;
		if (setup != null) {
			setup(comp);
		}
		if (duration <= 0f && comp.delay <= 0f) {
			comp.mFactor = 1f;
			comp.Finish();
		} else {
			comp.enabled = true;
		}
		return comp;
	}
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	float mValue = 1f;

	// The object's UIWidget alpha when it has one.
	public float value {
		get {
			UIWidget w = GetComponent<UIWidget>();
			return w != null ? w.alpha : mValue;
		}
		set {
			mValue = value;
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) {
				w.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor) {
		value = from + (to - from) * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f) {
		return Begin<TweenAlpha>(go, duration, t => {
			t.from = t.value;
			t.to = alpha;
			t.delay = delay;
		});
	}
}

// The Vector3 tweens: each moves one of its transform's values from "from" to "to".
public abstract class Vector3Tween : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected abstract Vector3 value { get; set; }

	protected override void OnUpdate(float factor) {
		value = from + (to - from) * factor;
	}

	protected static T Begin<T>(GameObject go, float duration, Vector3 target) where T : Vector3Tween {
		return Begin<T>(go, duration, t => {
			t.from = t.value;
			t.to = target;
		});
	}
}

public class TweenPosition : Vector3Tween {
	protected override Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) {
		return Begin<TweenPosition>(go, duration, pos);
	}
}

public class TweenScale : Vector3Tween {
	protected override Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale) {
		return Begin<TweenScale>(go, duration, scale);
	}
}

public class TweenRotation : Vector3Tween {
	protected override Vector3 value { get { return transform.localEulerAngles; } set { transform.localEulerAngles = value; } }

	public static TweenRotation Begin(GameObject go, float duration, Vector3 rot) {
		return Begin<TweenRotation>(go, duration, rot);
	}
}
