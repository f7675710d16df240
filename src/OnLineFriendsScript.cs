/*
 * Publishes the OnlineFriendsButton object statically at start and, on click, calls
 * OnLineFriendInit on the OnLinePlayerScript of OnlinePlayerButton.
 */
using UnityEngine;
using obtarix.framework.data.binding;
using Cyrador.Game;

public class OnLineFriendsScript : MonoBehaviour
{
	public static GameObject friendsObject = null;

	// Use this for initialization
	void Start ()
	{
		friendsObject = GameObject.Find ("OnlineFriendsButton");   
	}

	void Update ()
	{
	}

	void OnClick ()
	{
        GameObject.Find("OnlinePlayerButton").GetComponent<OnLinePlayerScript>().OnLineFriendInit();
	}
}
