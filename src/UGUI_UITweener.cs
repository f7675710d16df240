/*
 * Subclasses only supply Sample, which maps the eased 0..1 factor onto the transform. The static
 * Begin reuses or adds one component on a GameObject and restarts its clock, which Update alone
 * advances.
 */
using UnityEngine;

/// <summary>
/// uGUI 补间基类：每帧按 duration 推进进度，按 method 缓动后交给 Sample；
/// Once 走完一次后关闭自身并回调 onFinished，Loop 一直循环。
/// </summary>
public abstract class UGUI_UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut
	}

	public enum Style
	{
		Once,
		Loop
	}

	public delegate void OnFinished(UGUI_UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1f;
	public OnFinished onFinished;

	private float mTime = 0f;

	void Update()
	{
		mTime += Time.deltaTime;
		float t = duration > 0f ? mTime / duration : 1f;
		bool isFinished = false;
		if (style == Style.Loop)
		{
			// Loop keeps only the fraction: duration 3 and mTime 4.5 give t = 1.5 % 1 = 0.5, and
			// isFinished stays false, so onFinished never fires.
			t = t % 1f;
		}
		else if (t >= 1f)
		{
			t = 1f;
			isFinished = true;
		}
		Sample(ease(t), isFinished);
		// Sample 里用 Begin 重新开始过（mTime 归零）就不算结束
		if (isFinished && mTime > 0f)
		{
			// 先关闭，回调里可以用 Begin 在同一物体上重新开始
			enabled = false;
			if (onFinished != null)
				onFinished(this);
		}
	}

	private float ease(float t)
	{
		switch (method)
		{
			case Method.EaseIn:
				return t * t;
			case Method.EaseOut:
				return 1f - (1f - t) * (1f - t);
			case Method.EaseInOut:
				// Smoothstep is slow at both ends: 0.25 becomes 0.15625 and 0.5 stays 0.5.
				return t * t * (3f - 2f * t);
		}
		return t;
	}

	protected abstract void Sample(float factor, bool isFinished);

	/// <summary>
	/// 取得（没有就加上）物体上的补间并从头开始
	/// </summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UGUI_UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mTime = 0f;
		// A callback from the previous run is cleared here, so set onFinished after Begin returns.
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}
}
