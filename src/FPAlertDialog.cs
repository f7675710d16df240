/*
 * Builds alert and loading panels from Resources prefabs under the UI canvas. showDialog wires the
 * cancel and sure buttons so each plays a tap sound and destroys the panel, and it fills the text
 * by style. The first showloading overload shows a loading panel that TimeOutShowDialog later
 * swaps for a warning alert, cancelling the pending request. The second overload only places a
 * loading prefab. Static counters give each spawned object a unique name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FPAlertDialog : MonoBehaviour {
	public static int id=0;
	public enum AlertStyle
	{
		Warnning = 0,
		Message = 1
	}
	
	public static GameObject showDialog (GameObject target, EventTriggerListener.VoidDelegate sureFunction, AlertStyle alertStyle,string msg,bool isSingle=false)
	{
		// Each panel gets a unique name, and the child lookups below are keyed by that name.
		id ++;
		var Alert = Resources.Load("FP_AlertDialog");
		GameObject AlertPanel = Instantiate(Alert) as GameObject;
		
		Transform parent = GameObject.Find("Canvas").transform;
		AlertPanel.transform.parent = parent;
		AlertPanel.transform.name="FP_AlertDialog_" + id;
		AlertPanel.transform.localPosition = Vector3.zero;
		AlertPanel.transform.localScale = Vector3.one;
		AlertPanel.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

		EventTriggerListener cancleButtonListener = BGTools.FindChild(AlertPanel.name, "cancleButton").GetComponent<EventTriggerListener>();
		EventTriggerListener sureButtonListener = BGTools.FindChild(AlertPanel.name, "sureButton").GetComponent<EventTriggerListener>();
		Text toptitleText = BGTools.FindChild(AlertPanel.name, "title").GetComponent<Text>();
		Text contentText = BGTools.FindChild(AlertPanel.name, "head").GetComponent<Text>();
		
	
		cancleButtonListener.onClick += (go)=>{
			SoundsManager.Tap();
			DestroyImmediate(AlertPanel);
			AlertPanel =  null;
		};
		if(sureFunction != null)
		{
			// The caller's handler is added before the closing handler, so it runs while the panel
			// still exists.
			sureButtonListener.onClick += sureFunction;
		}
		
		sureButtonListener.onClick +=(go)=>{
			SoundsManager.Tap();
			DestroyImmediate(AlertPanel);
			AlertPanel = null;
		};


		// Single-button mode hides cancel and centres the sure button horizontally, keeping its y
		// and z.
		if(isSingle)
		{
			cancleButtonListener.gameObject.SetActive(false);
			Vector3 position = sureButtonListener.transform.localPosition;
			sureButtonListener.transform.localPosition = new Vector3(0, position.y, position.z);
		}
		switch (alertStyle) 
		{
		case(AlertStyle.Warnning):
			// Warning puts the caller's message in the title and a localized alert string in the
			// body; Message leaves the body empty.
			contentText.text =LangPack.getLang("alert",string.Empty);
			toptitleText.text = msg;
			break;
		case(AlertStyle.Message):
			contentText.text = string.Empty;
			toptitleText.text = msg;
			break;
		}
		RectTransform rectTransform = toptitleText.GetComponent<RectTransform>();
		rectTransform.sizeDelta = new Vector2(505, rectTransform.sizeDelta.y);
		return AlertPanel;
	}

	public static GameObject showloading(Transform parent, Vector2 size, EventTriggerListener.VoidDelegate sureFunction,string msg,bool islayout = false,int handerid = 0,bool isSingle = false){
		GameObject obj = Instantiate(Resources.Load("loadPanel")) as GameObject;
		obj.transform.parent = parent;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		RectTransform rect = obj.GetComponent<RectTransform>();
		// islayout uses the caller's size; otherwise the panel takes the root size when the root
		// helper exists, else the prefab's size stays.
		if(islayout)
		{
			rect.sizeDelta = size;
		}
		else
		{
			if(UGUI_RootHelper.intance)
			{
				float width = UGUI_RootHelper.intance.mRootWidth;
				float height = UGUI_RootHelper.intance.mRootHight;
				rect.sizeDelta=new Vector2(width,height);
			}
		}
		TimeOutShowDialog(obj, handerid, sureFunction, AlertStyle.Warnning, msg, isSingle);
		return obj;
	}
	private static int loadid=0;
	public static GameObject showloading(Transform parent,Vector3 pos){
		loadid ++;
		GameObject obj = Instantiate(Resources.Load("layoutLoadPrefab")) as GameObject;
		obj.transform.parent = parent;
		obj.transform.localPosition = pos;
		obj.transform.localScale = Vector3.one;
		obj.transform.name="layoutLoadPrefab_" + loadid;
		RectTransform rect = obj.GetComponent<RectTransform>();
		rect.sizeDelta = Vector3.zero;
		return obj;
	}
	public static void TimeOutShowDialog(GameObject load , int handerid, EventTriggerListener.VoidDelegate sureFunction, AlertStyle alertStyle,string msg,bool isSingle){
		FrameDelayCall.AddTime(delegate() {
			// Destroying the loading panel before the timer fires skips both the request cancel
			// and the alert; a handerid of 0 or less skips only the cancel.
			if(load != null)
			{
			Destroy(load);
				if(handerid > 0)
					BGHttpRequest.cancelRequest(handerid);
				showDialog(load, sureFunction, alertStyle, msg, isSingle);
			}
		}, 5);
	}
}
