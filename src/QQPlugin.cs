using UnityEngine;

/// <summary>
/// QQ sign-in: the QQ SDK is not part of this build, so sign-in is not available.
/// </summary>
public static class QQPlugin
{
	public static void login()
	{
		Debug.LogWarning("QQ sign-in is not available");
	}
}
