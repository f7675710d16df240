/*
 * Fills a player card when friendInfo is assigned. It sets name, level, comma-formatted chips, win
 * ratio and one VIP badge. The head image comes from the cached texture, or else from an HTTP
 * image request whose callback stores the texture back on the FriendInfo.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Cyrador.Game;

/// <summary>
/// 排行榜里点开的玩家信息卡(otherPlayerInfoPanel)：赋值 friendInfo 即刷新显示。
/// </summary>
public class OtherPlayerInfo : MonoBehaviour
{
	public RawImage headImage;
	public Text nickname;
	public Text level;
	public Text golds;
	public Text winRatio;
	public Image vip;
	public Image seniorVip;

	private FriendInfo _friendInfo;

	public FriendInfo friendInfo
	{
		get { return _friendInfo; }
		set
		{
			_friendInfo = value;
			// A non-empty name is shown in place of the nickname.
			nickname.text = string.IsNullOrEmpty(value.name) ? value.nickname : value.name;
			level.text = "Lv." + value.level;
			golds.text = NumberUtil.formatAddDou(value.golds.ToString());
			int rounds = Convert.ToInt32(value.rounds);
			// 25 wins of 40 rounds gives "62.50%". Zero rounds gives "0.00%" instead of dividing
			// by zero.
			winRatio.text = (rounds == 0 ? 0f : Convert.ToInt32(value.wins) * 100f / rounds).ToString("0.00") + "%";
			seniorVip.enabled = Convert.ToInt32(value.seniorVip) > 0;
			// Senior VIP hides the ordinary VIP badge, so at most one shows.
			vip.enabled = !seniorVip.enabled && Convert.ToInt32(value.vip) > 0;
			if (value.texture != null)
			{
				headImage.texture = value.texture;
			}
			else
			{
				BGHttpRequest.simpleRequest(photoCallBack, BGHttpRequest.RequestType.IMAGE, Configs.HttpServerAvatarUrl + value.username + "&type=large", false, false);
			}
		}
	}

	void photoCallBack(object data)
	{
		if (data == null || headImage == null)
			return;
		headImage.texture = data as Texture2D;
		// Caching the texture lets a later assignment of this FriendInfo skip the request.
		_friendInfo.texture = headImage.texture;
	}
}
