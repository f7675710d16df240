/*
 * Plays a page-flip effect each time isStart is set. Update sees the flag and clears it, shows bg,
 * and rotates the object 180 degrees about Y over half a second, then hides bg and restores zero
 * rotation.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class HallFanYeAnim : MonoBehaviour{
	public Image bg;
	public bool isStart;
	private GameObject target;
	
	
	void Awake() {
		target = gameObject;
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void Update () 
	{
		if(isStart){
			RunAnim();
		}
	}
	
	private void RunAnim(){
		isStart = false;

		bg.enabled = true;
		
		target.transform.DOLocalRotate(new Vector3(0,180,0),0.5f,RotateMode.Fast).OnComplete(delegate(){
			if(target == null){return ;}
			bg.enabled = false;
			target.transform.localRotation = Quaternion.Euler(Vector3.zero);
		});
		
	}
}
