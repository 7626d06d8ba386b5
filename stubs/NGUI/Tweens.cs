// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, TweenColor), written from its callers in src/.
using UnityEngine;

// Plays once (style Once) on game time: the factor runs from 0 to 1 over duration (or back, after Play(false)),
// is eased as method names, then mapped through animationCurve; at the end the tween disables itself.
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public Method method = Method.Linear;
	public AnimationCurve animationCurve = Straight();
	public float duration = 1f;
	float mFactor, mDirection = 1f;

	void Update()
	{
		mFactor += mDirection * Time.deltaTime * (duration > 0f ? 1f / duration : 1000f);
		bool finished = mDirection > 0f ? mFactor >= 1f : mFactor <= 0f;
		Sample(mFactor);
		if (finished) enabled = false;
	}

	protected void Sample(float factor)
	{
		float v = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) v = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - v));
		else if (method == Method.EaseOut) v = Mathf.Sin(0.5f * Mathf.PI * v);
		else if (method == Method.EaseInOut) v -= Mathf.Sin(2f * Mathf.PI * v) / (2f * Mathf.PI);
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(v) : v);
	}

	static AnimationCurve Straight() { return new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f)); }
	protected abstract void OnUpdate(float v);
	protected static float Mix(float a, float b, float v) { return a * (1f - v) + b * v; }

	public void Reset()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	// Adds the tween to go or reuses it, from its start, with NGUI's straight default curve, enabled.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.mFactor = 0f;
		tween.mDirection = 1f;
		tween.animationCurve = Straight();
		tween.enabled = true;
		return tween;
	}

	// A tween begun with no duration jumps to its end at once.
	protected static T Go<T>(T tween) where T : UITweener
	{
		if (tween.duration <= 0f)
		{
			tween.Sample(1f);
			tween.enabled = false;
		}
		return tween;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float v) { transform.localPosition = from * (1f - v) + to * v; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = tween.transform.localPosition;
		tween.to = pos;
		return Go(tween);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float v) { transform.localScale = from * (1f - v) + to * v; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = tween.transform.localScale;
		tween.to = scale;
		return Go(tween);
	}
}

// TweenAlpha and TweenColor act on the first widget on the object or under it.
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void OnUpdate(float v)
	{
		UIWidget w = GetComponentInChildren<UIWidget>();
		if (w != null) w.alpha = Mix(from, to, v);
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		UIWidget w = go.GetComponentInChildren<UIWidget>();
		tween.from = w != null ? w.alpha : 1f;
		tween.to = alpha;
		return Go(tween);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	protected override void OnUpdate(float v)
	{
		UIWidget w = GetComponentInChildren<UIWidget>();
		if (w != null) w.color = new Color(Mix(from.r, to.r, v), Mix(from.g, to.g, v), Mix(from.b, to.b, v), Mix(from.a, to.a, v));
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = Begin<TweenColor>(go, duration);
		UIWidget w = go.GetComponentInChildren<UIWidget>();
		tween.from = w != null ? w.color : Color.white;
		tween.to = color;
		return Go(tween);
	}
}
