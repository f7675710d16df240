/*
 * Holds a target object and a handler name through plain properties, while sureOnClick does
 * nothing.
 */
using UnityEngine;

public class FPanelAlertDialogDriver : MonoBehaviour {

	private string _sureEventFunctionName;
	private GameObject _target;

	public string sureEventFunctionName
	{
		get{
			return _sureEventFunctionName;
		}
		set{
			_sureEventFunctionName = value;
		}
		
	}

	public GameObject target
	{
		get{
			return _target;
		}
		set{
			_target = value;
		}
	}
	public void sureOnClick(){
					
		}

}
