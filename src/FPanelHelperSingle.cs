/*
 * On awake, looks up the object named TableCamera and, while in the hall, disables both its Camera
 * and its UICamera components.
 */
using UnityEngine;

public class FPanelHelperSingle : MonoBehaviour
{
	private Camera TableCamera;
	private UICamera TableUICamera;

	void Awake(){
		GameObject TableCameraObject = GameObject.Find("TableCamera");
		if (TableCameraObject != null)
		{
			TableCamera = TableCameraObject.GetComponent<Camera>();
			TableUICamera = TableCameraObject.GetComponent<UICamera>();
		}
		if (Global.isInHall() && TableCamera != null)//在大厅中
		{
			TableCamera.enabled = false;
			TableUICamera.enabled = false;
		}
	}
}
