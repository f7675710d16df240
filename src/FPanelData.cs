using System;
using System.Collections;
using System.Collections.Generic;
using Cyrador.Game;
using obtarix.framework.utils;

/// <summary>
/// What the panels share — mail, props, shop lists, chat lines, friends and ranks.
/// The friend list and the six rank lists are fetched from the game server the first time they
/// are asked for in a hall visit (they are fetched anew when the Hall scene loads again) and read
/// null until the reply is in (the panels poll until then); a failed fetch is tried again at the
/// next ask.
/// </summary>
public static class FPanelData
{
	//邮件 FPEmail
	public static ArrayList EmailList;

	//道具
	public static string ProplistStr;
	public static ArrayList WorkAndPreItems;
	public static ArrayList MyWorkCardList;

	//商城: reply strings (null = not fetched yet) and the FPPayItem lists built from them
	public static string shopChipAndStoneListStr;
	public static string shopChipAndStoneAlipayListStr;
	public static string shopExchangeChipListStr;
	public static string shopIpayAddPaypalListStr;
	public static ArrayList shopChipsItems = new ArrayList();
	public static ArrayList shopStonesItems = new ArrayList();
	public static ArrayList shopAlipayChipsItems = new ArrayList();
	public static ArrayList shopAlipayStonesItems = new ArrayList();
	public static ArrayList ExchangeChipItems = new ArrayList();
	public static ArrayList PayPalChipsItems = new ArrayList();
	public static ArrayList PayPalStonesItems = new ArrayList();
	public static ArrayList iPayChipsItems = new ArrayList();
	public static ArrayList iPayStonesItems = new ArrayList();

	//聊天
	public static List<NChatMsg> pubNChatMsgList = new List<NChatMsg>();
	public static List<NChatMsg> priNChatMsgList = new List<NChatMsg>();

	//好友
	public static List<string> myFriendNames = new List<string>();
	private static readonly HashSet<int> myFriendUids = new HashSet<int>();
	private static ArrayList myCardFriends;

	//排行榜 FriendInfo; the player's own win totals go with them
	private static Hashtable ranks;
	public static long SelfWorldWinGold;
	public static long SelfFriWinGold;

	private static string session;          // the login the data above belongs to
	private static HallSceneManager hall;   // and the hall visit
	private static bool friendsLoading, ranksLoading;

	// FPCardFrInfo
	public static ArrayList MyCardFriends {
		get {
			checkSession();
			if (myCardFriends == null && !friendsLoading) {
				friendsLoading = true;
				load("/main/friend.php?ac=list&sk=", delegate (Hashtable ht) {
					friendsLoading = false;
					ArrayList list = ht == null ? null : ht["friends"] as ArrayList;
					if (list != null) {
						myCardFriends = ObjectUtils.replaceArrayItems(list, typeof(FPCardFrInfo), ObjectUtils.getMapList(new FPCardFrInfo()));
						statsMyFriend();
					}
				});
			}
			return myCardFriends;
		}
	}

	public static ArrayList worldRankWins { get { return rank("worldRankWins"); } }
	public static ArrayList friendRankWins { get { return rank("friendRankWins"); } }
	public static ArrayList worldRanksGolds { get { return rank("worldRanksGolds"); } }
	public static ArrayList friendRanksGolds { get { return rank("friendRanksGolds"); } }
	public static ArrayList worldRankLevel { get { return rank("worldRankLevel"); } }
	public static ArrayList friendRankLevel { get { return rank("friendRankLevel"); } }

	private static ArrayList rank(string name)
	{
		checkSession();
		if (ranks == null && !ranksLoading) {
			ranksLoading = true;
			load("/main/rank.php?ac=list&sk=", delegate (Hashtable ht) {
				ranksLoading = false;
				if (ht == null) {
					return;
				}
				Hashtable map = ObjectUtils.getMapList(new FriendInfo());
				foreach (string key in new string[] { "worldRankWins", "friendRankWins", "worldRanksGolds", "friendRanksGolds", "worldRankLevel", "friendRankLevel" }) {
					ArrayList list = ht[key] as ArrayList;
					ht[key] = list == null ? new ArrayList() : ObjectUtils.replaceArrayItems(list, typeof(FriendInfo), map);
				}
				SelfWorldWinGold = Convert.ToInt64(ht["SelfWorldWinGold"]);
				SelfFriWinGold = Convert.ToInt64(ht["SelfFriWinGold"]);
				ranks = ht;
			});
		}
		return ranks == null ? null : (ArrayList)ranks[name];
	}

	/// <summary>
	/// Asks the game server for path + session key; done gets the reply when its "ret" is 0 and
	/// null otherwise. A reply that comes after another login or hall load is dropped.
	/// </summary>
	private static void load(string path, Action<Hashtable> done)
	{
		string forSession = session;
		HallSceneManager forHall = hall;
		BGHttpRequest.simpleRequest(delegate (object data) {
			if (forSession != session || !ReferenceEquals(forHall, hall)) {
				return;
			}
			Hashtable ht = data == null ? null : MiniJSON.jsonDecode(data.ToString()) as Hashtable;
			done(ht != null && Convert.ToInt32(ht["ret"]) == 0 ? ht : null);
		}, BGHttpRequest.RequestType.TEXT, Configs.HttpServerUrl + path + UserData.sessionKey);
	}

	// 换了登录: what was loaded for the last one is dropped
	private static void checkSession()
	{
		if (session != UserData.sessionKey) {
			session = UserData.sessionKey;
			myCardFriends = null;
			ranks = null;
			friendsLoading = ranksLoading = false;
			myFriendNames.Clear();
			myFriendUids.Clear();
		}
		// 大厅重新加载: the friends and ranks are fetched anew (the friend names and uids stay until then)
		if (!ReferenceEquals(hall, HallSceneManager.intance)) {
			hall = HallSceneManager.intance;
			myCardFriends = null;
			ranks = null;
			friendsLoading = ranksLoading = false;
		}
	}

	/// <summary>
	/// 统计好友: notes the uid and username of every friend of the list, so that isMyFriend knows
	/// them. Names added by a friend push stay.
	/// </summary>
	public static void statsMyFriend()
	{
		ArrayList friends = MyCardFriends;
		if (friends == null) {
			return;
		}
		myFriendUids.Clear();
		foreach (FPCardFrInfo f in friends) {
			int uid;
			if (int.TryParse(f.uid, out uid)) {
				myFriendUids.Add(uid);
			}
			if (!myFriendNames.Contains(f.username)) {
				myFriendNames.Add(f.username);
			}
		}
	}

	public static bool isMyFriend(int uid)
	{
		checkSession();
		return myFriendUids.Contains(uid);
	}

	public static bool isMyFriend(string username)
	{
		checkSession();
		return myFriendNames.Contains(username);
	}
}
