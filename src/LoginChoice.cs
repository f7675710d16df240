using UnityEngine;

public class LoginChoice : MonoBehaviour 
{
	public UserData.LoginType logintype=UserData.LoginType.FACEBOOK;
	void Awake()
	{
		// Only the widget that matches the current login type stays active. The check runs once,
		// in Awake.
		gameObject.SetActive(UserData.loginType==logintype);
		
	}
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
