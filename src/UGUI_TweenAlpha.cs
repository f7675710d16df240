/*
 * Tweens color.a of the object's Graphic, such as an Image or Text, from from to to.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 透明度补间：改物体上 Image / Text 等图形的 color.a。
/// </summary>
public class UGUI_TweenAlpha : UGUI_UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float factor, bool isFinished)
	{
		// With from 0 and to 1, factor 0.25 gives alpha 0.25.
		alpha = from + (to - from) * factor;
	}

	private float alpha
	{
		get
		{
			Graphic graphic = GetComponent<Graphic>();
			// Without a Graphic, the alpha reads as 1 and writes are ignored.
			return graphic != null ? graphic.color.a : 1f;
		}
		set
		{
			Graphic graphic = GetComponent<Graphic>();
			if (graphic != null)
			{
				Color c = graphic.color;
				c.a = value;
				graphic.color = c;
			}
		}
	}

	/// <summary>
	/// 从当前透明度变到 alpha
	/// </summary>
	public static UGUI_TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		UGUI_TweenAlpha comp = Begin<UGUI_TweenAlpha>(go, duration);
		// Starts from whatever alpha the graphic has now.
		comp.from = comp.alpha;
		comp.to = alpha;
		return comp;
	}

	/// <summary>
	/// The target alpha comes before the start alpha: (go, 0.5, 1, 0) fades in from 0 to 1.
	/// </summary>
	public static UGUI_TweenAlpha Begin(GameObject go, float duration, float alpha, float fromAlpha)
	{
		UGUI_TweenAlpha comp = Begin<UGUI_TweenAlpha>(go, duration);
		comp.from = fromAlpha;
		comp.to = alpha;
		// The start alpha is applied at once so the old alpha does not show for a frame.
		comp.alpha = fromAlpha;
		return comp;
	}
}
