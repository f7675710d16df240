/*
 * Static helpers for scene state and navigation: they check which scene is loaded by looking for
 * its manager object, and switch scenes by name with a forced garbage collection. The list fields
 * are shared state that Move reads and updates for swipe paging.
 */
using System;
using UnityEngine;

public static class Global {
	public static GameObject ListPanel;
	public static int list_count; //循环列表数
	public static int list_currentIndex = 0; //当前列表j位置
	public static int list_offset = 0; //list偏移量
	public static string list_go_name;
	
	public static bool isBanker()
	{
		return false;
	}
	
	public static void reloadUserInfo(){
		WebLoginManager.instance.getServerXML();
	}
	
	public static bool isInGame()
	{
		// Relies on the scene holding an object named exactly GameSceneManager.
		return GameObject.Find("GameSceneManager") != null;
	}
	
	public static bool isInHall()
	{
		return  GameObject.Find ("HallSceneManager") != null;
	}
	
	public static void goToHall()
	{
		float start = Time.realtimeSinceStartup;
		Debug.Log("goToHall");
		Application.LoadLevel("Hall");		
		System.GC.Collect();
		// User data is fetched again only when new_user_login is 0.
		if(UserData.new_user_login==0){
			WebLoginManager.instance.getServerXML();
		}
	}
	
	public static void goToLogin()
	{
		float start = Time.realtimeSinceStartup;
		Debug.Log("goToLogin");
		System.GC.Collect();
		Application.LoadLevel("Login");
		Debug.Log("goToLoginFinish"+(Time.realtimeSinceStartup-start));
	}
	
	public static void goToGame()
	{
		// Removes the Mouse Gestures object before the game scene loads.
		if(GameObject.Find("Mouse Gestures") != null){
			UnityEngine.Object.Destroy(GameObject.Find("Mouse Gestures"));
		}

		float start = Time.realtimeSinceStartup;
		Debug.Log("goToGame");
		System.GC.Collect();
		Application.LoadLevel("Game");
	}
	
	public static void goToBastGame()
	{
		if(GameObject.Find("Mouse Gestures") != null){
			UnityEngine.Object.Destroy(GameObject.Find("Mouse Gestures"));
		}
		
		float start = Time.realtimeSinceStartup;
		Debug.Log("goToBastGame");
		System.GC.Collect();
		Application.LoadLevel("Game");
	}
}
