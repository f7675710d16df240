/*
 * Shows one friend's nickname and level in a scrolling list and opens that friend's user info on
 * click. setfriendInfo binds the NChatInfo fields to the two setter properties once, and skips
 * rebinding the same object.
 */
using Cyrador.Game;
using obtarix.framework.data.binding;
using System.Collections;
using UnityEngine;

public class FriendInfoitem : MonoBehaviour
{
	#region 好友绑定数据

	private NChatInfo friendinfo;

	public string setfriendName {
		set {
			name.text = value;
		}
	}

	public int setfriendLevel {
		set {  
			level.text = "Lv." + value;
		}
	}

	#endregion

	#region 屏幕检测

	public UIPanel friendSelectPlane;

	private void Awake ()
	{
	}

	void Start ()
	{
		friendSelectPlane = transform.parent.parent.GetComponent<UIPanel> ();
	}

	void LateUpdate ()
	{
		// Every fifth frame the collider is enabled only while the row sits between 150 below and
		// 160 above the panel's clip centre: with clip y -40, a row at 100 (offset 140) stays
		// clickable and one at 150 (offset 190) does not.
		if (Time.frameCount % 5 != 0)
			return;
		try {
			if (gameObject.transform.localPosition.y - friendSelectPlane.clipRange.y - 160 > 0 || gameObject.transform.localPosition.y - friendSelectPlane.clipRange.y < -150)  
				gameObject.GetComponent<BoxCollider> ().enabled = false;
			else  
				gameObject.GetComponent<BoxCollider> ().enabled = true;
		} catch (System.Exception) {
			
		}
	}

	#endregion

	public UILabel level;
	public UILabel name;

	public void setfriendInfo (NChatInfo chatInfo)
	{
		if (friendinfo != null && chatInfo == friendinfo)
			return;
		friendinfo = chatInfo;
		Binding.bind (friendinfo, this, new Hashtable() { { "nickname", "setfriendName" }, { "level", "setfriendLevel" } }, BindingMode.ONE_TIME);
	}

	void OnClick ()
	{
		if (friendinfo != null)
			UserInfoPanel.newUserInfo (friendinfo.username, 0L);
	}
}
