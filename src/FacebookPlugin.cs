using UnityEngine;

/// <summary>
/// Facebook sign-in: the Facebook SDK is not part of this build, so sign-in is not available.
/// </summary>
public static class FacebookPlugin
{
	public static void login()
	{
		Debug.LogWarning("Facebook sign-in is not available");
	}
}
