using UnityEngine;

/// <summary>
/// Asks the server for the player's values again each time its tab is checked
/// (FPBaeInfoTab); the panel's bindings show them when the reply is in.
/// </summary>
public class FPBaseInfoDriver : MonoBehaviour
{
	public void getUserInfo()
	{
		Global.reloadUserInfo();
	}
}
