/*
 * Loops the local rotation through Euler angles blended before conversion, so the default z span
 * of -360 makes one full turn every three seconds.
 */
using UnityEngine;

/// <summary>
/// 旋转补间（欧拉角）。默认绕 z 轴一圈一圈地转，如礼物的光圈。
/// </summary>
public class UGUI_TweenRotation : UGUI_UITweener
{
	public Vector3 from = Vector3.zero;
	public Vector3 to = new Vector3(0f, 0f, -360f);

	public UGUI_TweenRotation()
	{
		style = Style.Loop;
		duration = 3f;
	}

	protected override void Sample(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Euler(from + (to - from) * factor);
	}
}
