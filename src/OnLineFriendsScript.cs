using UnityEngine;
using inject;
using obtarix.framework.data.binding;
using obtarix.framework.context;
using obtarix.framework.service.message;
using obtarix.framework.service;
using obtarix.framework.data.model;
using obtarix.framework.model;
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
