/*
 * Slides the panel between two positions with TweenPosition.
 */
using UnityEngine;

/// <summary>
/// 选项面板：show 滑到 showPosition 并打开碰撞框接收点击，hide 滑回 hidePosition(碰撞框由调用者关)。
/// </summary>
public class BJGameOptionsController : MonoBehaviour
{
	public Vector3 showPosition = Vector3.zero;
	/// <summary>
	/// By default the hidden spot is 640 units above the shown one.
	/// </summary>
	public Vector3 hidePosition = new Vector3(0f, 640f, 0f);
	public float duration = 0.3f;

	public void show()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null)
			box.enabled = true;
		TweenPosition.Begin(gameObject, duration, showPosition);
	}

	public void hide()
	{
		// Only starts the tween; the collider stays on.
		TweenPosition.Begin(gameObject, duration, hidePosition);
	}
}
