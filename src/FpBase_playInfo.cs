/*
 * Blanks all six statistics labels in Start and publishes the instance through the static intance
 * field in Awake. Nothing in this class fills the labels.
 */
using Cyrador.Game;

using UnityEngine;
using UnityEngine.UI;



public class FpBase_playInfo : MonoBehaviour
{

	public Text winNum;
	public Text playRoundNum;
	public Text winRatioNum;
	public Text topChipNum;
	public Text bankerTimeNum;
	public Text toplottoNum; 
	public static FpBase_playInfo intance = null ;
	
	void Awake()
	{
		intance = this ;
	}
	
		
		
	// Use this for initialization
	void Start () {
		startData();
	}
	private void startData () {
				winNum.text = string.Empty;
				playRoundNum.text = string.Empty;
				winRatioNum.text = string.Empty;
				topChipNum.text = string.Empty;
				bankerTimeNum.text = string.Empty;
				toplottoNum.text = string.Empty; 
	}

}
