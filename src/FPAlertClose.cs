/*
 * On click, opens the hall's rate dialog when the hall manager exists and animates this object's
 * parent closed.
 */
using UnityEngine;

public class FPAlertClose : MonoBehaviour {

	public void OnClick () 
	{
		if(HallSceneManager.intance != null)
		{
			HallSceneManager.intance.OpenOtherDialog(HallSceneManager.HallDialog.rate);
		}
		TweenFunc.CloseDaskAnimation(transform.parent.gameObject, 0.3f, 0.2f);
	}
}
