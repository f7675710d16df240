/*
 * NGUI tweener that hands each update's factor to a stored delegate. Begin starts the tween
 * through UITweener.Begin and attaches the delegate. The open and close helpers build scale tweens
 * on top of that.
 */
using UnityEngine;

/// <summary>
/// NGUI 的回调补间：每帧把进度交给回调，另有弹框打开/关闭的动画。
/// </summary>
public class TweenFunc : UITweener
{
	public delegate void UpdateFunc(float factor, bool isFinished);

	private UpdateFunc onUpdate;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (onUpdate != null)
			onUpdate(factor, isFinished);
	}

	public static TweenFunc Begin(GameObject go, float duration, UpdateFunc func)
	{
		TweenFunc comp = Begin<TweenFunc>(go, duration);
		comp.onUpdate = func;
		return comp;
	}

	/// <summary>
	/// 打开：从 scale 倍放大到原大小
	/// </summary>
	public static void OpenDaskAnimation(GameObject go, float duration, float scale)
	{
		Transform trans = go.transform;
		Vector3 from = Vector3.one * scale;
		// Setting the start scale at once avoids a frame at full size. With scale 0.5, factor 0.5
		// gives 0.75.
		trans.localScale = from;
		Begin(go, duration, delegate(float factor, bool isFinished)
		{
			trans.localScale = from + (Vector3.one - from) * factor;
		});
	}

	/// <summary>
	/// 关闭：缩小到 scale 倍后删除
	/// </summary>
	public static void CloseDaskAnimation(GameObject go, float duration, float scale)
	{
		Transform trans = go.transform;
		// Starts from the current scale, so closing during an opening continues from there. The
		// object is destroyed once isFinished is true.
		Vector3 from = trans.localScale;
		Vector3 to = Vector3.one * scale;
		Begin(go, duration, delegate(float factor, bool isFinished)
		{
			trans.localScale = from + (to - from) * factor;
			if (isFinished)
				Destroy(go);
		});
	}
}
