/*
 * Reports whether a screen point hits any UI graphic, through one canvas's GraphicRaycaster or
 * through all raycasters of the current EventSystem at the mouse position, and keeps the hits in
 * results.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IPointerOverUI
{
	public List<RaycastResult> results=new List<RaycastResult>();

	//worldSpace UI 点击检测 可以传入摄像机屏幕坐标 然后射线检测
	public bool IsPointerOverUIObjectS(Canvas canvas,Vector2 screenPosition)
	{
		PointerEventData eventData = new PointerEventData(EventSystem.current);
		eventData.position = screenPosition;
		
		
		GraphicRaycaster gRayCast=canvas.gameObject.GetComponent<GraphicRaycaster>();
		results.Clear();
		
		// results is replaced after Clear, so a list a caller kept from an earlier call keeps its
		// old hits.
		results = new List<RaycastResult>();
		gRayCast.Raycast(eventData,results);
		
		return results.Count > 0;
	}
	
	//检测ScreenSpace_Overlap UI的点击
	public bool IsPointerOverUIObjectA()
	{
		PointerEventData eventData = new PointerEventData(EventSystem.current);
		eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		results.Clear();
		
		results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventData, results);
		
		return results.Count > 0;
	}
}
