using UnityEngine;

public class ChangeSend : MonoBehaviour
{
	public GameObject CearInput;
	public GameObject CommonPopupList;
	public GameObject Sendbutton;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Releasing the press switches to send mode: the clear and send buttons appear and the popup
	/// list hides.
	/// </summary>
	void OnPress (bool pressed)
	{
		if (!pressed) {
			changeButton (true);
		}
	}

	public void changeButton (bool send)
	{
		CommonPopupList.SetActive (!send);
		CearInput.SetActive (send);
		Sendbutton.SetActive (send);
	}
}
