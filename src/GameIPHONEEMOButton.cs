/*
 * Reports this button's index to the parent object's GameEmoManager.emoClicked when a press is
 * released.
 */
using System.Xml.XPath;
using System.Security.Cryptography;
using UnityEngine;

public class GameIPHONEEMOButton : MonoBehaviour
{
	public delegate void Clicked(int index);

	public GameIPHONEEMOButton.Clicked clicked;

	public int index = -1;

	private void Start()
	{
		clicked = new GameIPHONEEMOButton.Clicked(gameObject.transform.parent.gameObject.GetComponent<GameEmoManager>().emoClicked);
	}

	private void OnPress(bool pressed)
	{
		// Press-down is ignored, so each press reports once.
		if (pressed)
		{
			return;
		}
		clicked(index);
	}
}
