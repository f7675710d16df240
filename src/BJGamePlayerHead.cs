/*
 * Drives one player's seat display at the blackjack table: assigning playerInfo fills the name,
 * gold and VIP badges and starts an avatar download that retries until it gets a texture, while
 * betGold shows the current stake. A turn timer is started with startCount, advanced each frame by
 * Update as a radial fill fading from green to red with a one-time warning sound past halfway, and
 * cleared by stopCount. Awake records the instance in the static field before Start, which reads
 * playerInfo and so needs it assigned by then.
 */
using UnityEngine;
using Cyrador.Game;
using UnityEngine.UI;
using DG.Tweening;

public class BJGamePlayerHead : MonoBehaviour {

    public RawImage headPhoto;
	public Image background;
	public Image Selfbackground;
	public Text coinLabel;

	long BetGold;

	/// <summary>
	/// Zero or negative bets show an empty label instead of "0".
	/// </summary>
	public long betGold {
		get {
			return BetGold;
		}
		set {
			BetGold = value;
			coinLabel.text = "" + (BetGold <= 0 ? "" : NumberUtil.formatLongNumber (BetGold.ToString (), 0));
		}
	}

	Player PlayerInfo;

	public Player playerInfo {
		get {
			return PlayerInfo;
		}
		set {
			// VIP levels 1 to 5 show the normal badge, 6 shows the senior one, and any other value
			// shows neither.
			PlayerInfo = value;
			nameLabel.text = PlayerInfo.nickname;
			goldLabel.text = NumberUtil.formatLongNumber (PlayerInfo.golds.ToString (), 0);
			vipSprite.enabled=playerInfo.vip > 0 && playerInfo.vip < 6;
			seniorVipSprite.enabled = playerInfo.vip == 6;
			startDownloadHeadImage ();
		}
	}


	public Text goldLabel;
	public Text nameLabel;
	public Image timeSlider;
	public GameObject sitDownEffect;

	public Image vipSprite;
	public Image seniorVipSprite;

	/// <summary>
	/// Holds whichever head ran Awake most recently.
	/// </summary>
	public static BJGamePlayerHead intance = null;

	/**
	 *加币
	 * */
	public void Addchip() {
        try {

            Vector3 scale = goldLabel.transform.localScale;
            // Pulses the gold label up to 0.6 over 0.3s, then after a FrameDelayCall delay of 5
            // shrinks it to 0.35; the null check covers a label destroyed during that delay.
            goldLabel.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 0.3f).OnComplete(() =>
            {
                FrameDelayCall.Add(new FrameDelayCall.DelayCall(() =>
                {
                    if (goldLabel != null)
                    {
                        goldLabel.transform.DOScale(new Vector3(0.35f, 0.35f, 0.35f), 0.2f);
                    }
                }),5);
            });
        }
        catch {
            Debug.LogWarning("The object of type 'UILabel' has been destroyed");
        }
    }


	
	/**
	 * 显示时间条
	 * */

	float maxTime = 15;
	float currentTime;
    void Awake()
    {
        intance = this;
        foreach (Transform c in gameObject.transform)
        {
            UGUI_TweenAlpha.Begin(c.gameObject, 0.3f,1f,0f);
        }
    }
	void Start () {
		timeSlider.enabled = false;

		// Shows the sit-down effect only on the local player's own seat; the delayed call below
		// hides it again.
		if(playerInfo.uid == HallInfo.instance.player.uid){
			showEffect(true);
		}
		FrameDelayCall.AddTime(new FrameDelayCall.DelayCall(()=>{
			showEffect(false);
			return;
		}),1);

	}

	/**
	 * start Count
	 * */
	public void startCount(int inMaxTime,int inCurrentTime) {
		timeSlider.enabled = true;
		maxTime = inMaxTime;
		// Stores elapsed time as a fraction of the limit, e.g. limit 15 with 3 already spent gives
		// 0.2, so the fill starts at 0.8.
		currentTime = inCurrentTime / maxTime;
		isStartCount = true;
		isNoticed = false;
	}

	bool isNoticed;

	bool isFlash = false;
	bool isStartCount;
	public void Update() {
		if (isStartCount) {
			currentTime += Time.deltaTime * 1.0f / maxTime;
			timeSlider.fillAmount = 1f - currentTime;
			// Red rises as green falls, so the bar turns from green to red as time runs out.
			timeSlider.color = new Color(1f - timeSlider.fillAmount,timeSlider.fillAmount,0,1);
			if (!isNoticed && currentTime > 0.5f) {
				isNoticed = true;
				SoundsManager.TIME_NOTICE();
			} 
			// Image clamps fillAmount to 0..1, so once the fraction reaches 1 the fill reads
			// exactly 0 and counting ends.
			if (timeSlider.fillAmount == 0) {
				isStartCount = false;
			}
		}
    }


	/**
	 *显示光效
	 * */
	public void showEffect(bool isShowEffect) {
		if (sitDownEffect != null) {
			sitDownEffect.SetActive(isShowEffect);
		}
	}


	/**
	 * 结束时间条
	 * */
	public void stopCount() {
		isStartCount = false;
		timeSlider.fillAmount = 0f;
		timeSlider.enabled = false;
	}



	/**
	 * update paly Gold
	 * */
	public void updateGold() {
		goldLabel.text = NumberUtil.formatLongNumber (PlayerInfo.golds.ToString (), 0);
	}

	/**
	 * 切换背景
	 * */
	public void turnToSelf() {
		background.enabled = false;
		Selfbackground.enabled = true;
	}


	
	private void startDownloadHeadImage () {
        // The random number from 100 to 9999 makes each request URL differ.
        int index = UnityEngine.Random.Range(100, 10000);
        //头像地址
        BJRequestURL.RequestImageUrl(Configs.HttpServerAvatarUrl+playerInfo.username+"&type=large&"+index,
        
        
		        new HttpRequestCallBack((object data) => {
					// A null result schedules another attempt after a delay of 200, repeating
					// until an image arrives.
					if (data == null) {
						FrameDelayCall.Add (new FrameDelayCall.DelayCall(()=>{
							startDownloadHeadImage();
							return;
						}),200);
						return;
					}
					try {
						Texture2D tmpTexture = data as Texture2D;
						if (headPhoto == null) {
							return;
						}
						headPhoto.texture = tmpTexture;
						// Caches the texture on the player object as well as showing it.
						playerInfo.MainTexture = tmpTexture;
					} 
					catch {
						Debug.Log("The object of type 'BJGamePlayerHead' has been destroyed but you are still trying to access it");
					}
			
				})
		);
    }

}
