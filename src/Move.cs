/*
 * Pages the shared Global list by swipe: a drag picks a direction, the press event steps
 * list_currentIndex, and a click without a drag loads the scene named in list_go_name.
 */
using UnityEngine;


public class Move : MonoBehaviour {
	
	bool isTouch = false;
	bool isOnDrag = false;
	bool isLeft = false;
	bool isRight = false;
	
	void OnDrag (Vector2 delta){
		if(!isTouch){
			if (delta.x > 0.5) {
				isRight = true;
				isOnDrag = true;
			} else if (delta.x < -0.5) {
				isLeft = true;	
				isOnDrag = true;
			}
			// Only the first drag event after a press counts; a move of 0.5 or less sets no
			// direction.
			isTouch = true;
		}
	}
	
	void OnPress(){
		if(Global.list_currentIndex < Global.list_count && isLeft){
			Global.list_currentIndex++;
		}
		if(Global.list_currentIndex > 0 && isRight){
			Global.list_currentIndex--;
		}
		isTouch = false;
		isLeft = false;
		isRight = false;
		Debug.Log(Global.list_currentIndex);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	void OnClick(){
		if (!isOnDrag) {
			Application.LoadLevel(Global.list_go_name);
		} else {
			isOnDrag = false;
		}
	}
}
