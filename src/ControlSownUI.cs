/*
 * On Awake, shows this object only when the player's ActiveNew equals 2. Unless the object is
 * named Active_Hot, it also requires being in the hall.
 */
using UnityEngine;
using Cyrador.Game;

public class ControlSownUI : MonoBehaviour {															//控制雪花UI的

	void Awake () {
		Show_Snow_UI ();
	}

	void Show_Snow_UI () {
		if(HallInfo.instance.player.ActiveNew == 2) {
			if(transform.name == "Active_Hot") {
				gameObject.SetActive (true);
			}else {
				if(Global.isInHall()) {
					gameObject.SetActive (true);
				}else {
					gameObject.SetActive (false);
				}
			}
		}else {
			gameObject.SetActive (false);
		}
	}

}
