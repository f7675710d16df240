using UnityEngine;

/// <summary>
/// The device type: iPhone, iPad (the 4:3 screens of iOS) or a desktop; Android counts as none of them.
/// </summary>
public static class Base
{
	public static bool IOS_IPHONE {
		get { return Application.platform == RuntimePlatform.IPhonePlayer && !isTablet(); }
	}

	public static bool IOS_IPAD {
		get { return Application.platform == RuntimePlatform.IPhonePlayer && isTablet(); }
	}

	public static bool PC {
		get { return Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android; }
	}

	private static bool isTablet()
	{
		float w = Mathf.Max(Screen.width, Screen.height);
		float h = Mathf.Min(Screen.width, Screen.height);
		return w / h < 1.5f;
	}
}
