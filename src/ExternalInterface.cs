using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Native;

/// <summary>
/// Calls into the phone app by call id (2 facebook invite, 4 facebook feed, 7 pay,
/// 11 QQ share, 14 locale, 47 push registration, 48 purchase report, 150 pay choice). The app
/// answers on a later frame through this component's object; the answer goes to the callback
/// given with the same id.
/// </summary>
public class ExternalInterface : MonoBehaviour
{
	private static readonly Dictionary<int, ExternalInterfaceCallback> callbacks = new Dictionary<int, ExternalInterfaceCallback>();
	private static ExternalInterface receiver;

	public static void callExtern(int id, ExternalInterfaceCallback callback)
	{
		callExtern(id, callback, null);
	}

	public static void callExtern(int id, string json)
	{
		callExtern(id, null, json);
	}

	public static void callExtern(int id, ExternalInterfaceCallback callback, string json)
	{
		if (receiver == null) {
			GameObject go = new GameObject("ExternalInterface");
			DontDestroyOnLoad(go);
			receiver = go.AddComponent<ExternalInterface>();
		}
		callbacks[id] = callback;
		NativeBridge.callExtern(id, json, "ExternalInterface", "onExternReply");
	}

	// 本地推送
	public static void sendPush(string message)
	{
		NativeBridge.sendPush(message);
	}

	/// <summary>
	/// SHA-1 of the UTF-8 text as lower-case hex (used to sign order URLs).
	/// </summary>
	public static string encryptSHA(string text)
	{
		byte[] hash = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
		StringBuilder sb = new StringBuilder();
		foreach (byte b in hash) {
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}

	// "<id>|<reply>" from the app
	public void onExternReply(string message)
	{
		int bar = message.IndexOf('|');
		int id = int.Parse(message.Substring(0, bar));
		ExternalInterfaceCallback callback;
		if (callbacks.TryGetValue(id, out callback) && callback != null) {
			callbacks.Remove(id);
			callback(message.Substring(bar + 1));
		}
	}
}
