// Stand-in for the phone app's native layer (the iOS/Android code that the game's ExternalInterface calls by id).
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

namespace Native
{
	/// <summary>
	/// Takes a call id with its JSON argument and answers as the app does on a device that has no
	/// payment, social or sign-in service: the answer comes on a later frame as a message
	/// "&lt;id&gt;|&lt;reply&gt;" sent to the method of the named receiver object (as UnitySendMessage does).
	/// Calls without an answer (47 push registration, 48 purchase report) are only logged.
	/// </summary>
	public static class NativeBridge
	{
		private class Runner : MonoBehaviour
		{
			void Update()
			{
				while (replies.Count > 0)
				{
					string[] r = replies.Dequeue();
					GameObject go = GameObject.Find(r[0]);
					if (go != null)
						go.SendMessage(r[1], r[2], SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		private static readonly Queue<string[]> replies = new Queue<string[]>();
		private static Runner runner;

		public static void callExtern(int id, string json, string receiver, string method)
		{
			Debug.Log("native call " + id + (json != null ? " " + json : ""));
			string reply;
			switch (id)
			{
				case 2:  // Facebook invite
				case 4:  // Facebook feed
				case 11: // QQ share
					reply = Json("status", "1", "msg", "not available");
					break;
				case 7:  // payment: nothing is ever paid
					reply = Json("status", "1", "msg", "payment not available");
					break;
				case 150: // payment method chooser: nothing chosen
					reply = Json("choose", "-1");
					break;
				case 14:
					reply = Locale();
					break;
				default: // 47 push registration, 48 purchase report and anything else: no answer
					return;
			}
			if (receiver == null)
				return;
			if (runner == null)
			{
				GameObject go = new GameObject("NativeBridge");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<Runner>();
			}
			replies.Enqueue(new[] { receiver, method, id + "|" + reply });
		}

		// A local notification: a desktop has none to schedule.
		public static void sendPush(string message)
		{
			Debug.Log("native push not available: " + message);
		}

		// The device's language and country, from the machine's culture.
		private static string Locale()
		{
			CultureInfo ci = CultureInfo.CurrentUICulture;
			string lang = ci.TwoLetterISOLanguageName;
			string appleLang = lang;
			if (lang == "zh")
			{
				bool hant = ci.Name.Contains("Hant") || ci.Name.EndsWith("TW") || ci.Name.EndsWith("HK") || ci.Name.EndsWith("MO");
				appleLang = hant ? "zh-Hant" : "zh-Hans";
			}
			else if (lang == "iv")
			{
				appleLang = "en";
			}
			string country = "";
			try
			{
				country = new RegionInfo(ci.Name).EnglishName;
			}
			catch (System.ArgumentException)
			{
			}
			return Json("langareacode", ci.Name.Replace('-', '_'), "appleLang", appleLang, "country", country);
		}

		private static string Json(params string[] kv)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			for (int i = 0; i < kv.Length; i += 2)
				d[kv[i]] = kv[i + 1];
			return JsonSerializer.Serialize(d);
		}
	}
}
