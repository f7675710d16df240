/*
 * Holds the four text fields of one like-ranking row, filled by HallDianZanInfoPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class HallDianZanTipItem : MonoBehaviour {
	public Text rankTxt;
	public Text zanTimes;
	public Text nickName;
	public Text PrizeTxt;

	// Use this for initialization
	void Start () {
	}
	 
}
