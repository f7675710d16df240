/*
 * On click, opens the hall's register dialog when the hall manager exists and animates this
 * object's parent closed.
 */
using UnityEngine;

public class FPClickDestroy : MonoBehaviour {

	void OnClick () 
	{
		if(HallSceneManager.intance != null)
		{
			HallSceneManager.intance.OpenOtherDialog(HallSceneManager.HallDialog.register);
		}
		TweenFunc.CloseDaskAnimation(transform.parent.gameObject, 0.3f, 0.2f);
	}
}
