using UnityEngine;

/// <summary>
/// Sina Weibo sign-in: the Sina Weibo SDK is not part of this build, so sign-in is not available.
/// </summary>
public static class SinaWeiboPlugin
{
	public static void login()
	{
		Debug.LogWarning("Sina Weibo sign-in is not available");
	}
}
