using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 回扣弹框
/// </summary>
public class RebateDialog : MonoBehaviour {
	/// <summary>
	/// 筹码回扣信息
	/// </summary>
	public class RebateChipsInfo{
		/// <summary>
		/// 筹码数.
		/// </summary>
		public long golds;
	}
	
	/// <summary>
	/// 石头回扣信息.
	/// </summary>
	public class RebateStonesInfo{
		/// <summary>
		/// 石头数.
		/// </summary>
		public int num;
	}
	
	/// <summary>
	/// 卡卡回扣信息.
	/// </summary>
	public class RebateCardsInfo{
		public enum cardStyle{
			none,
			BlueCard,
			GreenCard,
			OrangeCard,
			PurpleCard
		}

		public cardStyle _cardStyle;
		/// <summary>
		/// 卡卡数.
		/// </summary>
		public int num;
	}
	
	public Text title;
	/// <summary>
	/// 筹码图标
	/// </summary>
	public Image chips_icon;
	/// <summary>
	/// 除筹码的其他回扣图标.
	/// </summary>
	public Image other_icon;
	
	/// <summary>
	/// 石头图片
	/// </summary>
	public Image stoneImage;
	/// <summary>
	/// 篮色卡片
	/// </summary>
	public Image blueImage;
	/// <summary>
	/// 橙色卡片
	/// </summary>
	public Image yellowImage;
	/// <summary>
	/// 绿色卡片
	/// </summary>
	public Image greenImage;
	/// <summary>
	/// 紫色卡片.
	/// </summary>
	public Image ziImage;

    public UUIEventListener surebutt;

	void Start(){
		FPanelHelper.ButtEnlargeAnim(surebutt.gameObject, new Vector3(0.95f,0.95f,0.95f), 0.07f);
		surebutt.onClick += delegate(GameObject go) {
            Destroy(gameObject);
        };
	}
	
	/// <summary>
	/// Shows the rebate icon.
	/// </summary>
	/// <param name="_title">回扣显示的字样</param>
	/// <param name="chipInfo">Chip info.</param>
	/// <param name="stoneInfo">Stone info.</param>
	/// <param name="cardInfo">Card info.</param>
	public void ShowRebateIcon(string _title, RebateChipsInfo chipInfo = null, RebateStonesInfo stoneInfo = null, RebateCardsInfo cardInfo = null){
		// Each icon shows its count in the Text on its first child, so both icons must keep that
		// child layout.
		title.text = _title;
		Text golds = chips_icon.transform.GetChild(0).GetComponent<Text>();
		Text num = other_icon.transform.GetChild(0).GetComponent<Text>();

		//筹码回扣信息
		if (chipInfo != null) {
			golds.text = "x" + NumberUtil.formatAddDou (chipInfo.golds.ToString ());
            //只有筹码的情况
            if (stoneInfo == null && cardInfo == null) {
				other_icon.gameObject.SetActive(false);
				chips_icon.transform.localPosition = Vector3.zero;
            }

		}else{
			// Without chips the remaining icon is centered; with nothing at all both icons end
			// hidden.
			chips_icon.gameObject.SetActive(false);
			//除筹码的其他回扣
			if (stoneInfo == null && cardInfo == null) {
				other_icon.gameObject.SetActive(false);
			}else{
				other_icon.transform.localPosition = Vector3.zero;
			}
		}

		//其他回扣信息
		if (stoneInfo != null) {
			other_icon.sprite = stoneImage.sprite;
			num.text = "x" + stoneInfo.num;
		}else if(cardInfo != null){
			num.text = "x" + cardInfo.num;
			// A style of none matches no case and keeps the icon's current sprite while still
			// showing the count.
			switch (cardInfo._cardStyle) {
			case RebateCardsInfo.cardStyle.BlueCard:
				other_icon.sprite = blueImage.sprite;
				break;
			case RebateCardsInfo.cardStyle.GreenCard:
				other_icon.sprite = greenImage.sprite;
				break;
			case RebateCardsInfo.cardStyle.OrangeCard:
				other_icon.sprite = yellowImage.sprite;
				break;
			case RebateCardsInfo.cardStyle.PurpleCard:
				other_icon.sprite = ziImage.sprite;
				break;
			}
		}
	}
}
