/*
 * Builds a social feed post for a game event and hands it to the native layer as JSON through
 * ExternalInterface; the native side replies to feedFinish. seedFeed picks localized action and
 * caption text for the device, then fills in the title, description and picture from the FeedNO
 * value, putting the player's or a friend's nickname in front for some events. The login type in
 * UserData then decides the payload: Facebook gets the full post with recipients and player
 * identity, and QQ gets a smaller one that points at the screenshot path from
 * FPanelTakeScreenShot.
 */
using System.Collections;
using Cyrador.Game;
using UnityEngine;

namespace GardeVio.Social
{
	public class FeedRequest
	{
		public FeedRequest ()
		{
		}
		
		public static void sendRequest (string type,Hashtable obj = null)
		{

		}
		
		/// <summary>
		/// Reads the current player from HallInfo.instance, so that player must be set before this
		/// runs. fnickname is used only by FEED_SEND_CHIP, while toidsArr goes out as the recipient
		/// list on every Facebook post.
		/// </summary>
		public static void seedFeed (FeedNO feedno,string[] toidsArr = null,string fnickname = "")
		{
			
			string feed = string.Empty;
			string feedDescription = string.Empty;
			string feedAction = string.Empty;
			string feedCaption = string.Empty;
			// On iPad the action and caption come from the _ipad variants of the keys. The action
			// key ends in a random variant number; for example, a draw of 2 gives
			// feed_action2_ipad.
			if (Base.IOS_IPAD) {
				feedAction = LangPack.getLang ("feed_action" + NumberUtil.randomInt (0, 3) + "_ipad", string.Empty);
				feedCaption = LangPack.getLang ("feed_caption_ipad", string.Empty);
			}else{
				feedAction = LangPack.getLang ("feed_action" + NumberUtil.randomInt (0, 3), string.Empty);
				feedCaption = LangPack.getLang ("feed_caption", string.Empty);
			}
			
			string feedid =  feedno.ToString();
			string picture = string.Empty;
			string[] toids = toidsArr;
			bool couldpop = false;
			string refer = null;
			string nickname = HallInfo.instance.player.nickname;
			int uid = HallInfo.instance.player.uid;
			// FeedNO values not listed here leave the title, description and picture empty.
			switch (feedno) {
			case FeedNO.FEED_FIRST_LOGIN:
				feed = nickname + LangPack.getLang ("FEED_FIRST_LOGIN_title", string.Empty);
				feedDescription = LangPack.getLang ("FEED_FIRST_LOGIN_content", string.Empty);
				// The picture path comes from the enum's numeric value: a feed valued 5 becomes
				// feed/5.1.png, which is later put under Configs.CdnServer plus /images/.
				picture = "feed/" + (int)feedno + ".1.png";
				break;
			case FeedNO.FEED_BANKER:
				feed = LangPack.getLang ("FEED_BANKER_title", string.Empty);
				feedDescription = LangPack.getLang ("FEED_BANKER_content", string.Empty);
				picture = "feed/" + (int)feedno + ".1.png";
				break;
			case FeedNO.FEED_BANKER_TWENTY:
				feed = LangPack.getLang ("FEED_BANKER_TWENTY_title", string.Empty);
				feedDescription = LangPack.getLang ("FEED_BANKER_TWENTY_content", string.Empty);
				picture = "feed/" + (int)feedno + ".1.png";
				break;
			case FeedNO.FEED_WIN_FIRST:
				feed = LangPack.getLang ("FEED_WIN_FIRST_title", string.Empty);
				feedDescription = LangPack.getLang ("FEED_WIN_FIRST_content", string.Empty);
				picture = "feed/" + (int)feedno + ".1.png";
				break;
			case FeedNO.FEED_WIN_LEOPARD:
				feed = LangPack.getLang ("FEED_WIN_LEOPARD_title", string.Empty);
				feedDescription = LangPack.getLang ("FEED_WIN_LEOPARD_content", string.Empty);
				picture = "feed/" + (int)feedno + ".1.png";
				break;
			// Daily login sets only a picture; its title and description stay empty.
			case FeedNO.FEED_DAY_LOGIN:
				picture = "feed/" + (int)feedno + ".1.png";
				break;
			case FeedNO.FEED_WIN_AA:
			case FeedNO.FEED_WIN_KK:
			case FeedNO.FEED_WIN_QQ:
			case FeedNO.FEED_WIN_JJ:
			case FeedNO.FEED_WIN_1010:
			case FeedNO.FEED_WIN_99:
			case FeedNO.FEED_WIN_88:
			case FeedNO.FEED_WIN_77:
			case FeedNO.FEED_WIN_66:
			case FeedNO.FEED_WIN_55:
			case FeedNO.FEED_WIN_44:
			case FeedNO.FEED_WIN_33:
			case FeedNO.FEED_WIN_22:
				// Every pair win from AA down to 22 shares the FEED_WIN_22 text. Only the picture
				// differs, because it follows each enum value.
				feed = LangPack.getLang ("FEED_WIN_22_title", string.Empty);
				feedDescription = LangPack.getLang ("FEED_WIN_22_content", string.Empty);
				picture = "feed/" + (int)feedno + ".1.png";
				break;
			case FeedNO.FEED_WIN_9:
				feed = LangPack.getLang ("FEED_WIN_9_title", string.Empty);
				feedDescription = LangPack.getLang ("FEED_WIN_9_content", string.Empty);
				picture = "feed/" + (int)feedno + ".1.png";
				break;
			case FeedNO.FEED_WIN_8:
				feed = LangPack.getLang ("FEED_WIN_8_title", string.Empty);
				feedDescription = LangPack.getLang ("FEED_WIN_8_content", string.Empty);
				picture = "feed/" + (int)feedno + ".1.png";
				break;
			case FeedNO.FEED_WIN_7:
				feed = LangPack.getLang ("FEED_WIN_7_title", string.Empty);
				feedDescription = LangPack.getLang ("FEED_WIN_7_content", string.Empty);
				picture = "feed/" + (int)feedno + ".1.png";
				break;
			case FeedNO.FEED_DAY_SIGN:
				feed = nickname + LangPack.getLang ("FEED_DAY_SIGN_title", string.Empty);
				feedDescription = LangPack.getLang ("FEED_DAY_SIGN_content", string.Empty);
				picture = "feed/" + (int)feedno + ".1.png";
				break;
			case FeedNO.FEED_SEND_CHIP:
				// The title here starts with the other player's nickname instead of the sender's,
				// and the action text is replaced by the content text.
				feed = fnickname + LangPack.getLang ("FEED_SEND_CHIP_title", string.Empty);
				feedDescription = LangPack.getLang ("FEED_SEND_CHIP_content", string.Empty);
				feedAction = LangPack.getLang ("FEED_SEND_CHIP_content", string.Empty);
				toids = toidsArr;
				picture = "feed/" + (int)feedno + ".1.png";
				break;
			case FeedNO.FEED_IS_FAN:
				feed = nickname + LangPack.getLang ("FEED_IS_FAN_title", string.Empty);
				feedDescription = LangPack.getLang ("FEED_IS_FAN_content", string.Empty);
				picture = "feed/" + (int)feedno + ".1.png";
				break;
			}
			// The Facebook payload also carries the sender's uid and nickname, a randomly chosen
			// feed_premessage key, couldpop set to false and a null refer.
			if (UserData.loginType == UserData.LoginType.FACEBOOK) {
				
				Hashtable hash = new Hashtable () {
		
				{"name", feed},
								{"description", feedDescription},
								{"action", feedAction},
								{"toids", toids},
								{"caption", feedCaption},
								{"feedid", feedid},
								{"message", LangPack.getLang ("feed_premessage" + NumberUtil.randomInt (0, 5), string.Empty)},
								{"picture", Configs.CdnServer + "/images/" + picture},
								{"couldpop", couldpop},
								{"refer", refer},
								{"uid", uid},
								{"nickname", nickname}
		
		
			};
				ExternalInterface.callExtern (4, feedFinish, MiniJSON.jsonEncode (hash));
				return;
			} else {
				// Other logins get a reduced hash, where localUrl is the PNG path from
				// FPanelTakeScreenShot.
				Hashtable hash = new Hashtable () {
		
				{"description", feedDescription},
								{"caption", feedCaption},
								{"localUrl",FPanelTakeScreenShot.PngPath},
								{"dowloadUrl",feedCaption}

		
			};
				if (UserData.loginType == UserData.LoginType.QQ) {
					ExternalInterface.callExtern (11, feedFinish, MiniJSON.jsonEncode (hash));
					return;
				}
			}
		}
		
		
		/// <summary>
		/// This is the callback for each callExtern here, and it only logs the reply string.
		/// </summary>
		public static void feedFinish (string data)
		{
			Debuger.log(data);
		}
	}
}
