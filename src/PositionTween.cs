/*
 * Slides the panel by linear interpolation in Update. SetPositon targets showPosition,
 * ReturnPosition targets the parked spot, and moveTo restarts the timer from wherever the panel
 * is.
 */
using UnityEngine;

/// <summary>
/// 面板滑入滑出：SetPositon 从停放处滑到 showPosition，ReturnPosition 滑回停放处。
/// </summary>
public class PositionTween : MonoBehaviour
{
	public Vector3 showPosition = Vector3.zero;
	public float duration = 0.3f;

	private Vector3 hidePosition;
	private bool isShow = false;
	private Vector3 fromPos;
	private Vector3 toPos;
	/// <summary>
	/// -1 means idle; 0 or above means a slide is running.
	/// </summary>
	private float time = -1f;

	void Awake()
	{
		hidePosition = transform.localPosition;
	}

	/// <summary>
	/// The parked spot is only re-read while hidden and idle, so a call during a slide does not
	/// record a midway point.
	/// </summary>
	public void SetPositon()
	{
		// 停放处以滑入前所在的位置为准
		if (!isShow && time < 0f)
			hidePosition = transform.localPosition;
		isShow = true;
		moveTo(showPosition);
	}

	public void ReturnPosition()
	{
		isShow = false;
		moveTo(hidePosition);
	}

	private void moveTo(Vector3 pos)
	{
		// Starting from the current position lets a reversal mid-slide continue smoothly.
		fromPos = transform.localPosition;
		toPos = pos;
		time = 0f;
	}

	void Update()
	{
		if (time < 0f)
			return;
		time += Time.deltaTime;
		// With duration 0.3, after 0.15 s the panel is halfway. A duration of 0 or less jumps
		// straight there.
		float factor = duration > 0f ? Mathf.Clamp01(time / duration) : 1f;
		transform.localPosition = fromPos + (toPos - fromPos) * factor;
		if (factor >= 1f)
			time = -1f;
	}
}
