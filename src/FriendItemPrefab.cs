/*
 * Fills and animates one row of a friend list. Assigning cardFriends writes the friend's badges,
 * chips, name, level, signature, hand counts and win rate into the UI. It loads the avatar over
 * HTTP only when no texture is cached on the friend record. The info and back buttons tween two
 * panels between fixed positions to slide a detail view in or out, and the email button opens a
 * mail panel addressed to the friend's uid. The delete button plays a rotate-then-rise tween
 * before removing the friend from shared lists, telling the server and destroying the row. Button
 * listeners are added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 好友列表的显示
/// </summary>
public class FriendItemPrefab : MonoBehaviour {
	 
    public RawImage headImage;//头像
    public Text rank;
    public Image vip;
    public Image seniorVip;
    public Text chipText;//筹码
    public Text nickname;//昵称
    public Text level;//等级
    public Text sign;//个性签名
    public Button infoButt;
    public Button emailButt;
    public Button backButt;
    public Button deletButt;
    public Text handWon;
    public Text HandPlayer;
    public Text winRation;
    public Transform InfoPanel;
    public Transform Info2panel;
    


    public FPCardFrInfo _cardFriends;
    public Button slidePanel;
    public Transform[] childs;
    Camera cam;
    public string uid = string.Empty;
    public Vector3 startPos = Vector3.one;
    #region 设置好友的排名

    string _rankNum = string.Empty;
    //设置好友的排名
    public string rankNum
    {
		get{
			return _rankNum;
		}
		// The value is stored even when rank is null. Convert.ToInt32 throws on a non-numeric
		// string. A null string converts to 0, so it clears the label the same way "0" or "-1"
		// does, while "3" shows "3".
		set{
            _rankNum = value;
		    //rank
            if (rank == null) return;
            if (Convert.ToInt32(value) > 0)
            {
                rank.text = value.ToString();
            }
            else
            {
                rank.text = string.Empty;
            }
		}
	}
    #endregion
    #region 设置好友的属性————FPCardFrInfo cardFriends
    //设置好友的属性
    public FPCardFrInfo cardFriends
    {
        get { return _cardFriends; }
        set
        {
            _cardFriends = value;
            //vip
            if (Convert.ToInt32(value.vip) > 0 && Convert.ToInt32(value.seniorVip) <= 0)
            {
                vip.enabled = true;
            }
            else
            {
                vip.enabled = false;
            }
            //至尊vip
            if (Convert.ToInt32(value.seniorVip) > 0)
            {
                seniorVip.enabled = true;
            }
            else
            {
                seniorVip.enabled = false;
            }

            chipText.text = NumberUtil.formatAddDou(value.golds);
            nickname.text = WWW.UnEscapeURL(value.name);
			level.text = value.level;
			if(string.IsNullOrEmpty(value.sign))
			{
				sign.text =Localization.instance.Get("signatureTitle");
			}
			else{
				sign.text = value.sign;
			}
		    handWon.text = value.wins;
            HandPlayer.text = value.rounds;
             // A zero round count is caught first so there is no division by zero. For example,
             // wins "1" and rounds "3" gives 33.33, which the "0" format prints as "33%".
             if(Convert.ToDouble(value.rounds) == 0)
            {
                winRation.text = "0%";
            }
            else
            {
            winRation.text = (Convert.ToDouble(value.wins) * 100 / (Convert.ToDouble(value.rounds))).ToString("0") + "%";
            }
			// headcallback stores the downloaded texture back on the FPCardFrInfo, so when a row
			// is rebuilt for the same friend it reuses the texture instead of requesting it again.
			if (value.texture == null) {
				playerheadImageUrl ();
			} else {
				headImage.texture =value.texture;
			}
        }
    }

    #endregion
    #region Awake()初始化 Start ()  OnDestroy()销毁“撤销绑定的事件

    void Awake() 
    {
        infoButt.onClick.AddListener(Infolistener);
        emailButt.onClick.AddListener(Emaillistener);
        backButt.onClick.AddListener(backlistener);
        deletButt.onClick.AddListener(deletlistener);
    }

	void Start ()
    {
        GameObject bg = transform.FindChild("bgImage").gameObject;
        
    }

	void OnDestroy () 
    {
        if(infoButt!=null)
        {
            infoButt.onClick.RemoveListener(Infolistener);
        }
        if(emailButt!=null)
        {
            emailButt.onClick.RemoveListener(Emaillistener);
        }
        if (backButt != null)
        {
            backButt.onClick.RemoveListener(backlistener);
        }
        if (deletButt != null)
        {
            deletButt.onClick.RemoveListener(deletlistener);
        }
    }

	#endregion


    #region 头像的刷新函数

    void  playerheadImageUrl()
    {
        string headUrl = Configs.HttpServerAvatarUrl + _cardFriends.username + "&type=large";
        BGHttpRequest.simpleRequest(new HttpRequestCallBack(headcallback), BGHttpRequest.RequestType.IMAGE, headUrl, false, false);
    }

    /// <summary>
    /// A null result schedules the same request again through FrameDelayCall with argument 200. The
    /// retry stops only if headImage is gone by then, so it repeats until a texture arrives or the
    /// row is destroyed.
    /// </summary>
    void headcallback(object data)
    {
        if (data == null)
        {
            FrameDelayCall.Add(delegate()
                {

                    if (headImage == null) return;

                    playerheadImageUrl();

                }, 200, null);
            return;
        }
        Texture2D tx= data as Texture2D;
        if (headImage == null) return;
        headImage.texture =  tx;
		_cardFriends.texture = tx;
    }

    #endregion

    #region 关于侧滑的逻辑
    /// <summary>
    /// The panels are snapped to their start positions before tweening, so every tap animates from
    /// the same points: InfoPanel moves from 50 to 214 and Info2panel from -180 to 0, each over 0.2
    /// s. backlistener plays the exact reverse.
    /// </summary>
    void Infolistener() 
    {
        SoundsManager.Tap();
        infoButt.transform.parent.gameObject.SetActive(false);
        backButt.gameObject.SetActive(true);
        InfoPanel.localPosition = new Vector3(0,50,0);
        Info2panel.localPosition = new Vector3(0, -180, 0);
        InfoPanel.DOLocalMoveY(214, 0.2f);
        Info2panel.DOLocalMoveY(0, 0.2f);
    }

    void Emaillistener()
    {
        SoundsManager.Tap();
        // The cloned mail panel is parented under the object named "Canvas" and sized to the root
        // width and height before the write-mail mode is started with the friend's uid.
        GameObject mail = FPanelHelper.CloneObj(GameObject.Find("Canvas").transform, "HallEmailPanel");
        float w = UGUI_RootHelper.intance.mRootWidth;
        float h = UGUI_RootHelper.intance.mRootHight;
        mail.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        FPEmailManager m = mail.GetComponent<FPEmailManager>();
        m.StartEmailType(m.writeEmailbutt.gameObject, cardFriends.uid);

    }

    void backlistener() 
    {
        SoundsManager.Tap();
        infoButt.transform.parent.gameObject.SetActive(true);
        backButt.gameObject.SetActive(false);
        InfoPanel.localPosition = new Vector3(0, 214, 0);
        Info2panel.localPosition = new Vector3(0, 0, 0);
        InfoPanel.DOLocalMoveY(50, 0.2f);
        Info2panel.DOLocalMoveY(-180, 0.2f);
    }

    void deletlistener() 
    {
        SoundsManager.Tap();
        // The row turns 90 degrees on Y so it is edge-on, then waits 3 frames. It then rises to
        // local Y 600 over 0.3 s, and only after that does deletObj run.
        transform.DOLocalRotate(new Vector3(0, 90, 0), 0.2f, RotateMode.Fast).OnComplete(delegate 
        {
            FrameDelayCall.Add(delegate
            {
                transform.DOLocalMoveY(600, 0.3f).OnComplete(delegate
                {
                    deletObj();
                });
            }, 3);
            });
    }

    /// <summary>
    /// The grid component is read before Destroy. Because Unity defers Destroy to the end of the
    /// frame, the row still counts as present when AddOrDeletChild runs on the following line.
    /// </summary>
    void deletObj()
    {
        FPanelData.MyCardFriends.Remove(cardFriends);
        HallFriendManger.intance.friendItemlist.Remove(this);
        HallFriendManger.intance.RefashFriendRanks();
        UpdateGrid_WidthOrHight grid = HallFriendManger.intance.friendGrid.GetComponent<UpdateGrid_WidthOrHight>();
        // The request is built from _cardFriends, so it is sent before the GameObject is
        // destroyed.
        deletfriendUrl();
        Destroy(gameObject);
        grid.AddOrDeletChild(grid.currentSpacing,true);
    }

    void deletfriendUrl()
    {
        // The server reply is not used: deletCallback does nothing, and the row is already removed
        // locally whatever the server answers.
        string delUrl = Configs.HttpServerUrl + "/main/purpose.php?ac=delinfriend&fuid=" + _cardFriends.uid + "&sk=" + UserData.sessionKey;
        BGHttpRequest.simpleRequest(new HttpRequestCallBack(deletCallback), BGHttpRequest.RequestType.TEXT, delUrl, false, false);
    }
     void deletCallback(object data)
     {
     }
    #endregion
}
