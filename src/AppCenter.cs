using UnityEngine;

/// <summary>
/// Checks for a new app of the maker to advertise. There is no app center to ask in this
/// build, so none is shown.
/// </summary>
public static class AppCenter
{
	public static void CheckNewApp()
	{
		Debug.Log("AppCenter: no app center available");
	}
}
