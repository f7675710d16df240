/*
 * Reports this button's index through the clicked delegate when a press is released.
 */
using UnityEngine;

public class GameEmoTypeButton : MonoBehaviour {

	public delegate void Clicked(int index);
	public Clicked clicked;
	public int index = -1;

	void Start () {
	}

	void OnPress(bool pressed)
	{
		// Press-down returns early, so each full press notifies once, on release.
		if (pressed) {
			return;
		}
		clicked(index);
	}
}
