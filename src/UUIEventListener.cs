/*
 * Turns uGUI pointer down, up and click events into plain delegate calls that receive the
 * listener's own GameObject. Get reuses an existing listener, so every caller shares one component
 * per object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// uGUI 事件监听：Get 取得（没有就加上）物体上的监听，按下、抬起、点击时回调，参数是物体自身。
/// </summary>
public class UUIEventListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
	public delegate void VoidDelegate(GameObject go);
	/// <summary>
	/// These are public fields, so plain assignment replaces a handler that other code set on the
	/// same object; += keeps both.
	/// </summary>
	public VoidDelegate onClick;
	public VoidDelegate onDown;
	public VoidDelegate onUp;

	public static UUIEventListener Get(GameObject go)
	{
		UUIEventListener listener = go.GetComponent<UUIEventListener>();
		if (listener == null)
			listener = go.AddComponent<UUIEventListener>();
		return listener;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (onClick != null)
			onClick(gameObject);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (onDown != null)
			onDown(gameObject);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (onUp != null)
			onUp(gameObject);
	}
}
