using UnityEngine;

/// <summary>
/// Starts the screen tweens with the argument orders the screens use.
/// </summary>
public class TweenScript
{
	public TweenAlpha setTweenAlpha (GameObject obj, float delay, float duration, float from, float to)
	{
		TweenAlpha tween = TweenAlpha.Begin (obj, duration, to);
		tween.from = from;
		tween.delay = delay;
		return tween;
	}

	public TweenPosition setTweenPosition (GameObject obj, float delay, float duration, Vector3 from, Vector3 to)
	{
		TweenPosition tween = TweenPosition.Begin (obj, duration, to);
		tween.from = from;
		tween.delay = delay;
		return tween;
	}

	public TweenScale setTweenScaleUp (GameObject obj, float delay, float duration)
	{
		TweenScale tween = TweenScale.Begin (obj, duration, Vector3.one);
		tween.from = Vector3.zero;
		tween.delay = delay;
		return tween;
	}

	// Keeps turning the object to draw the eye.
	public TweenRotation setTweenRotation (GameObject obj, float delay, float duration)
	{
		TweenRotation tween = TweenRotation.Begin (obj, duration, new Vector3 (0, 0, -360));
		tween.from = Vector3.zero;
		tween.delay = delay;
		tween.style = UITweener.Style.Loop;
		return tween;
	}

	// Pulses the object between its size and the given scale.
	public TweenScale setTweenScalePingPong (GameObject obj, float delay, float scale)
	{
		TweenScale tween = TweenScale.Begin (obj, 0.5f, new Vector3 (scale, scale, 1));
		tween.from = Vector3.one;
		tween.delay = delay;
		tween.style = UITweener.Style.PingPong;
		return tween;
	}

	// A delegate that calls target.method(obj) when a tween ends.
	public EventDelegate setEventDelegate (GameObject obj, MonoBehaviour target, string method)
	{
		EventDelegate eventDelegate = new EventDelegate (target, method);
		eventDelegate.parameters [0].obj = obj;
		return eventDelegate;
	}
}
