/*
 * On click, shows the selection sprite and reports index through clicked; public methods toggle
 * the sprite.
 */
using System.Xml.XPath;
using System.Security.Cryptography;
using UnityEngine;

public class GameIPHONEEMOTypeButton : MonoBehaviour
{
	public delegate void Clicked(int index);

	public GameIPHONEEMOTypeButton.Clicked clicked;

	public GameObject selectSprite;

	public int index = -1;

	private void Start()
	{
	}

	private void OnClick()
	{
		selectSprite.SetActive(true);
		// This class never assigns clicked, so it must be set before the first click.
		clicked(index);
	}

	public void hideSelectSprte()
	{
		selectSprite.SetActive(false);
	}

	public void showSelectSprite()
	{
		selectSprite.SetActive(true);
	}
}
