/*
 * Holds the signed-in user's data in static fields, filled by decoding the JSON strings the login
 * and user-info responses carry. analyzeLoginInfo also sets the server addresses in Configs and
 * keeps the turn-plate table. analyzeItems appends parsed item records to itemsArrayList, which
 * clearLoginInfo recreates empty. The login type is read from and written to PlayerPrefs on every
 * access. GetStringLength measures text with CJK ideographs counted as two units.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public static class UserData
{
	public static Hashtable configs;

	public static string  name     = null;
	public static string  username = null;
	public static string  param    = null;
	public static string  sessionKey = null;
	public static long    gold     = 0;
	public static string  sex      = null;
	public static string  pkey     = null;
	public static string  sysboard = null;
	public static bool offline  =  false;
	public static ArrayList itemsArrayList;
	public static string shortpkey = null;
	public static int newplayer = 0;
	
	private static LoginType _logintype = LoginType.NONE;
	public static LoginType   loginType{
		
		// The value comes from PlayerPrefs each time, so it survives restarts; the _logintype
		// field is not consulted.
		get{
            return (LoginType)UnityEngine.PlayerPrefs.GetInt("logintype", (int)LoginType.NONE);
        }
		set{
            UnityEngine.Debug.LogWarning("some one change LoginType");
            UnityEngine.Debug.LogError("loginType---" + value.ToString());
			UnityEngine.PlayerPrefs.SetInt("logintype", (int)value);
		}
	}
	
	/// <summary>
	/// Leaves sessionKey, newplayer, new_user_login and the login type unchanged.
	/// </summary>
	public static void clearLoginInfo()
	{
		configs          = null;
		name             = null;
		username         = null;
		param            = null;
		gold             = 0;
		sex              = null;
		pkey             = null;
		sysboard         = null;
		offline          =  false;
		itemsArrayList   = new ArrayList();
		shortpkey        = null;
	}

	public static int new_user_login = 0;
	public static void analyzeLoginInfo ( string loginInfoString )
	{
		
		// Null or empty input leaves all fields as they were.
		if(string.IsNullOrEmpty(loginInfoString)) 
		{
			return;
		}

		Hashtable obj = MiniJSON.jsonDecode(loginInfoString) as Hashtable;
        UnityEngine.MonoBehaviour.print("analyzeLoginInfo");

        // Convert.ToString gives an empty string for a missing key.
        name        = Convert.ToString(obj["name"]);
		sessionKey  = Convert.ToString(obj["sessionKey"]);
        param       = Convert.ToString(obj["param"]);
        sex         = Convert.ToString(obj["sex"]);
		// golds and newplayer are read with ToString first, so these keys must be present or the
		// call throws.
		gold 		= Convert.ToInt64(obj["golds"].ToString());
		newplayer 	= Convert.ToInt32(obj["newplayer"].ToString());
		Configs.CdnServer = Convert.ToString(obj["cdnserver"]);
		Configs.HttpServerUrl = Convert.ToString(obj["appserver"]);
		// A missing key converts to 0.
		new_user_login = Convert.ToInt32(obj["new_user_login"]);

		// The cast accepts null when turn_plate is absent but throws if it holds something other
		// than an object.
		TableP_login_HT  =(Hashtable) obj["turn_plate"];

        UnityEngine.MonoBehaviour.print("Login Infos:" +
                                        "\nName:" + name +
                                        "\nParam:" + param +
                                        "\nSex:" + sex +
                                        "\nGold:" + gold);

    }

	public static void analyzeUserInfo(string infoString)
	{
		Hashtable obj = MiniJSON.jsonDecode(infoString) as Hashtable;
		username      = Convert.ToString(obj["username"]);
	}

	/// <summary>
	/// Appends to itemsArrayList without clearing it, so clearLoginInfo or another assignment must
	/// have created the list; entries that are not JSON objects are skipped.
	/// </summary>
	public static void analyzeItems(ArrayList dataList)
	{
        ArrayList tempArray = dataList;

        if (tempArray != null && tempArray.Count > 0)
        {

            GameItemInfo item = null;
            Hashtable hashTable = null;
            for (int i = 0; i < tempArray.Count; ++i)
            {
                item = new GameItemInfo();
                hashTable = tempArray[i] as Hashtable;
                if (hashTable == null)
                {
                    continue;
                }
                item.name       = Convert.ToString(hashTable["name"]);
                // Numeric fields missing from an entry become 0.
                item.pid        = Convert.ToInt32(hashTable["pid"]);
                item.stonePrice = Convert.ToInt32(hashTable["pstones"]);
                item.chipPrice  = Convert.ToInt32(hashTable["pchips"]);
                item.purpose    = Convert.ToString(hashTable["purpose"]);
                item.bonuscharms= Convert.ToInt32(hashTable["bonuscharms"]);
                item.bonuschips = Convert.ToInt32(hashTable["bonuschips"]);
                item.checkType();
                itemsArrayList.Add(item);
            }
        }
    }


    public struct LocalPayInfo
	{
		public string symbol;
		public string paykey;
		public string productid;
		public string price;
	}
	public static Hashtable TableP_login_HT = null;
	public static Dictionary <string, LocalPayInfo> payinfos = new Dictionary<string, LocalPayInfo>();
	
	public enum LoginType
	{
		NONE,
		FACEBOOK,
		GUEST,
		SINA,
		QQ,

        GardeVio,
	}

	/// <summary>
	/// Counts each character in the CJK range 一 to 龻 as 2 and every other character as 1, e.g.
	/// "ab中" gives 4; a null argument throws.
	/// </summary>
	public static int GetStringLength(string _name)
	{
		int length = 0;
		for (int i = 0; i < _name.Length; i++)
		{
            if (Regex.IsMatch(_name[i].ToString(), "[一-龻]"))
			{
				length += 2;
			}
			else
			{
				length += 1;
			}

		}
		return length;
	}

}
