/*
 * Shows one card friend in a mail friend list. Assigning cardFriends creates an FPEmail whose
 * fromid is the friend's uid, shows the URL-unescaped name, and uses the friend's cached texture
 * or else downloads the avatar.
 */
using UnityEngine;
using UnityEngine.UI;

public class HallEmailFriendItem : MonoBehaviour {

	public GameObject selectItem;
	public RawImage headphoto;
	public Text nickname;
	public FPCardFrInfo _cardFriends;
	public FPEmail _fPEmail;
	public Button buttClick;

	public FPCardFrInfo cardFriends{
		get{
			return _cardFriends;
		}
		set{
			_cardFriends=value;
			_fPEmail=new FPEmail();
			_fPEmail.fromid=value.uid;
			nickname.text=WWW.UnEscapeURL(value.name);
			if(value.texture==null){
				playerheadImageUrl();
			}else{
				headphoto.texture=value.texture;
			}
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	void playerheadImageUrl(){	
		string uri = Configs.HttpServerAvatarUrl+_cardFriends.username+ "&type=large";
		BGHttpRequest.simpleRequest(new HttpRequestCallBack(headcallback),BGHttpRequest.RequestType.IMAGE,uri);
	}
	
	/// <summary>
	/// A null reply retries after a delay of 200. A loaded texture is cached on the friend record,
	/// so later assignments of that record skip the download.
	/// </summary>
	void headcallback(object data){
		if(data == null){
			FrameDelayCall.Add(new FrameDelayCall.DelayCall(()=>{
				playerheadImageUrl();
			}),200);
			return ;
		}
		Texture2D tex = data as Texture2D;
		if(headphoto==null){
			return ;
		}
		headphoto.texture=tex;
		_cardFriends.texture = tex;
	}
}
