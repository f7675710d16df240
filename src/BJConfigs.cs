/*
 * Holds the client's server addresses, its version and device strings, and a field-name map for
 * friend data.
 */
using UnityEngine;
using Cyrador.Game;
using System.Collections;

public static class BJConfigs 
{

    public static string HttpServerUrl = "http://game.example";
    /// <summary>
    /// Static initializers run once in order, so these derived addresses keep HttpServerUrl's
    /// initial value; reassigning it later leaves them unchanged.
    /// </summary>
    public static string HttpServerQQUrl = BJConfigs.HttpServerUrl + "/tqq/mobile.php?";
    public static string HttpServerSinaWeiBoUrl = BJConfigs.HttpServerUrl + "/weibo/mobile.php?";
    public static string HttpServerAvatarUrl1 = BJConfigs.HttpServerUrl + "/main/avatar.php?id=";
    public static string HttpServerAvatarUrl = BJConfigs.HttpServerUrl + "/main/avataragent.php?id=";
    public static string HttpServerAvatarUrlUid = BJConfigs.HttpServerUrl + "/main/avatar.php?uid=";
    public static string CdnServer = "http://cdn.example/9d";  //备用下载地址
    public static string UserInfo = BJConfigs.HttpServerUrl + "/main/personal.php";
    public static string version = "1.1";
    public static string devicetype = "android";
    public static string downloadURL = BJConfigs.HttpServerUrl + "/mobile/download/android.php";

    /// <summary>
    /// Each key pairs with a field name. Most pairs are identical, but headImageUrl maps to avatar,
    /// name to nickname, sex to gender and chip to golds, so a lookup by key returns the other
    /// side's name.
    /// </summary>
    public static Hashtable FRIEND = new Hashtable()	// 与好友相关的协议字段与游戏端Player对应
	{
		{"logindate", "logindate"},
        {"seatNum", "seatNum"},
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
		{"homeurl","homeurl"},
	};//结束
}
