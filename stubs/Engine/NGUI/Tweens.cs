// Stand-in for NGUI 2.x tweens: UITweener, TweenPosition, TweenScale, TweenAlpha, TweenRotation, SpringPosition.
using System;
using UnityEngine;

// Runs from Update: after delay, the factor goes 0..1 over duration (Once ends there, Loop restarts, PingPong turns back),
// eased by method, and OnUpdate applies it. At the end of a Once run the tweener disables itself, then calls onFinished
// and sends callWhenFinished to eventReceiver; re-enabling it starts it over.
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }
	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	float mTime;
	bool mDone;

	protected void OnEnable() { if (mDone) Reset(); }

	public void Reset() { mTime = 0; mDone = false; }

	protected void Update()
	{
		mTime += Time.deltaTime;
		float t = mTime - delay;
		if (t < 0) return;
		float f = duration > 0 ? t / duration : 1;
		bool end = style == Style.Once && f >= 1;
		if (end) f = 1;
		else if (style == Style.Loop) f -= Mathf.Floor(f);
		else if (style == Style.PingPong) { f %= 2; if (f > 1) f = 2 - f; }
		float before = mTime;
		OnUpdate(Ease(f), end);
		if (!end || mTime != before) return; // not done, or begun again from inside OnUpdate
		mDone = true;
		enabled = false;
		if (onFinished != null) onFinished(this);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	float Ease(float f)
	{
		switch (method)
		{
			case Method.EaseIn: return 1 - Mathf.Cos(f * Mathf.PI * 0.5f);
			case Method.EaseOut: return Mathf.Sin(f * Mathf.PI * 0.5f);
			case Method.EaseInOut: return f - Mathf.Sin(f * Mathf.PI * 2) / (Mathf.PI * 2);
			default: return f;
		}
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// The tweener of type T on go (added if missing), started over as a plain Once run with no callbacks.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.Reset();
		comp.duration = duration;
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void OnUpdate(float factor, bool isFinished) { position = from * (1 - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float factor, bool isFinished) { scale = from * (1 - factor) + to * factor; }
}

// Fades every widget on the object and below it.
public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;
	float mAlpha = 1;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = value; foreach (var w in GetComponentsInChildren<UIWidget>()) w.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { alpha = from * (1 - factor) + to * factor; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		UIWidget w = go.GetComponentInChildren<UIWidget>();
		comp.from = w != null ? w.alpha : comp.mAlpha;
		comp.to = alpha;
		return comp;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha, float from)
	{
		TweenAlpha comp = Begin(go, duration, alpha);
		comp.from = from;
		return comp;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = go.transform.localRotation.eulerAngles;
		comp.to = rot.eulerAngles;
		return comp;
	}
}

// Pulls the local position towards target a little more each frame (harder with more strength); once there it
// disables itself and calls onFinished.
public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished(SpringPosition spring);
	public Vector3 target;
	public float strength = 10;
	public OnFinished onFinished;

	void Update()
	{
		Vector3 p = transform.localPosition;
		p = Vector3.Lerp(p, target, 1 - (float)Math.Exp(-strength * Time.deltaTime));
		if ((p - target).sqrMagnitude > 0.0001f) { transform.localPosition = p; return; }
		transform.localPosition = target;
		enabled = false;
		if (onFinished != null) onFinished(this);
	}
}
