/*
 * On click, makes external call 2; the reply callback ignores its data.
 */
using UnityEngine;

public class FbInvite : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	}
	private void OnClick(){
		ExternalInterface.callExtern(2,onInviteReply);
	}
	
	private void onInviteReply(string data){
	}
}
