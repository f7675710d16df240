/*
 * Tween whose Sample hands the factor to a delegate. Begin attaches it. OpenDaskAnim scales up
 * from scale and adds a click handler that runs DelDaskAnim. DelDaskAnim scales down to scale and
 * destroys the object when finished.
 */
using UnityEngine;

/// <summary>
/// 把每帧的进度交给回调的补间，另有面板弹出/关闭的动画。
/// </summary>
public class UGUI_TweenFunc : UGUI_UITweener
{
	public delegate void UpdateFunc(float factor, bool isFinished);

	private UpdateFunc onUpdate;

	protected override void Sample(float factor, bool isFinished)
	{
		if (onUpdate != null)
			onUpdate(factor, isFinished);
	}

	public static UGUI_TweenFunc Begin(GameObject go, float duration, UpdateFunc func)
	{
		UGUI_TweenFunc comp = Begin<UGUI_TweenFunc>(go, duration);
		comp.onUpdate = func;
		return comp;
	}

	/// <summary>
	/// 打开：从 scale 倍放大到原大小；点面板（黑色遮罩）就关闭并删除自身
	/// </summary>
	public static void OpenDaskAnim(GameObject go, float duration, float scale)
	{
		Transform trans = go.transform;
		Vector3 from = Vector3.one * scale;
		// Setting the scale before the tween starts avoids a frame at full size. With scale 0.8,
		// factor 0.5 gives 0.9.
		trans.localScale = from;
		Begin(go, duration, delegate(float factor, bool isFinished)
		{
			trans.localScale = from + (Vector3.one - from) * factor;
		});
		// Added to go itself, so a click anywhere on it closes it. Each call adds another handler.
		UUIEventListener.Get(go).onClick += delegate(GameObject obj)
		{
			DelDaskAnim(go, duration, scale);
		};
	}

	/// <summary>
	/// 关闭：缩小到 scale 倍后删除
	/// </summary>
	public static void DelDaskAnim(GameObject go, float duration, float scale)
	{
		Transform trans = go.transform;
		// Starts from the current scale, so closing mid-opening shrinks from there.
		Vector3 from = trans.localScale;
		Vector3 to = Vector3.one * scale;
		Begin(go, duration, delegate(float factor, bool isFinished)
		{
			trans.localScale = from + (to - from) * factor;
			// Destroyed only on the finishing sample, after reaching the target scale.
			if (isFinished)
				Destroy(go);
		});
	}
}
