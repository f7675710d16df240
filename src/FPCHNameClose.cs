/*
 * Destroys this object's grandparent immediately when a press begins, ignoring the release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FPCHNameClose : MonoBehaviour {

	void OnPress (bool press) 
	{
		if(press)
		{
			DestroyImmediate(transform.parent.parent.gameObject);
		}
	}
}
