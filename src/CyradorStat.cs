using UnityEngine;

/// <summary>
/// Records that the player reached a point of the game (event, label, category).
/// </summary>
public static class CyradorStat
{
	public static void setPoint(string eventId, string label)
	{
		setPoint(eventId, label, string.Empty);
	}

	public static void setPoint(string eventId, string label, string category)
	{
		Debug.Log("stat: " + eventId + " " + label + " " + category);
	}
}
