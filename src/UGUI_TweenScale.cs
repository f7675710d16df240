/*
 * Blends local scale linearly between from and to; Begin reuses or adds the component and starts
 * from whatever scale the object has at call time, even mid-tween.
 */
using UnityEngine;

public class UGUI_TweenScale : UGUI_UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float factor, bool isFinished)
	{
		transform.localScale = from + (to - from) * factor;
	}

	/// <summary>
	/// 从当前缩放变到 scale
	/// </summary>
	public static UGUI_TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		UGUI_TweenScale comp = Begin<UGUI_TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		return comp;
	}
}
