/*
 * Calls the clicked delegate with isAdd on each click; clicked must be assigned before the first
 * click.
 */
using UnityEngine;

public class BJGameBetTrimButton : MonoBehaviour {
    public delegate void Clicked(bool isAdd);

    public Clicked clicked;

    public bool isAdd;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick(){
		clicked(isAdd);
	}
}
