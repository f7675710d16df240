/*
 * Holds app-wide static settings: server and CDN base addresses, endpoint URLs built from
 * HttpServerUrl, device values filled in at startup, and FRIEND, a table pairing field names with
 * alternative names.
 */
using UnityEngine;
using System.Collections;

public static class Configs {
	/// <summary>
	/// Assigned at the start (LocaleManager.Awake) from the app's values, as are devicetype,
	/// bundleid and downloadURL.
	/// </summary>
	public static string version;
	public static string HttpServerUrl = "http://bj.game-server.example";
	public static string CyradorUrl = "http://www.publisher-site.example";
	public static string HttpServerQQUrl = HttpServerUrl+"/tencent/mobile/mobile.php?";
	public static string HttpServerSinaWeiBoUrl = HttpServerUrl + "/weibo/mobile.php?";
	public static string HttpServerAvatarUrl1 = HttpServerUrl+"/main/avatar.php?id=";
	public static string HttpServerAvatarUrl = HttpServerUrl+"/main/avataragent.php?id=";
	public static string HttpServerAvatarUrlUid = HttpServerUrl+"/main/avatar.php?uid=";
	public static string CdnServer = "http://cdn.game-server.example/bj";
	public static string UserInfo = HttpServerUrl+"/main/personal.php";
	public static string devicetype;
	public static string bundleid;
	public static string downloadURL;
	/// <summary>
	/// Most keys map to themselves; a few differ, for example headImageUrl to avatar, sex to gender
	/// and chip to golds.
	/// </summary>
	public static System.Collections.Hashtable FRIEND = new System.Collections.Hashtable{  
			{"logindate","logindate"},
			{"seatNum","seatNum"},
			{"headImageUrl","avatar"},
			{"username","username"},
			{"name","nickname"},
			{"uid","uid"},
			{"pid","pid"},
			{"sex","gender"},
			{"chip","golds"},
			{"friendsbonus","friendsbonus"},
			{"chipRank","chipRank"},
			{"exps","exps"},
			{"rank","rank"},
			{"level","level"},
			{"levelRank","levelRank"},
			{"vip","vip"},
			{"usercp","usercp"},
			{"roomid","roomid"},
			{"tableid","tableid"},
			{"friendsbonus_send","friendsbonus_send"},
			{"homeurl","homeurl"}
		};
}
