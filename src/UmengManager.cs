using UnityEngine;
using Umeng;

public class UmengManager : MonoBehaviour 
{
	//使用友盟统计
	bool isPause = true;
	void Start () 
    {
		DontDestroyOnLoad(transform.gameObject);
		Umeng.Analytics.onResume (Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
    }

	//实现系统的api,来实现应用切换到后台切换回来后友盟的统计
	void OnApplicationPause(bool pauseStatus)
	{
		// The flag follows the pause state that Unity reports on each call.
		isPause = pauseStatus;
		if(isPause)
		{
			Umeng.Analytics.onPause();
		}
		else
		{
			Umeng.Analytics.onResume (Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
		}
	}


	//程序退出的时候统计
	void OnApplicationQuit ()
	{
		Umeng.Analytics.onKillProcess ();
	}
}
