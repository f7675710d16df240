/*
 * Forwards each uGUI pointer click on its object to the onClick delegate, passing the object
 * itself. With no delegate set, the click is ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// uGUI 按钮的点击监听：挂在按钮上，EventSystem 点击时回调 onClick，参数是按钮自身。
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	public void OnPointerClick(PointerEventData eventData)
	{
		if (onClick != null)
			onClick(gameObject);
	}
}
