/*
 * Animates a single dealt card: it grows from a point at the deal origin into its slot, can be
 * dimmed, shifted, rescaled, and finally shrinks toward the discard position before destroying
 * itself. dealA hooks the owning BJGamePokersSet so that set is told when the deal animation
 * finishes; stayPos places a card without animation or notification.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BJGamePoker : MonoBehaviour {
    public enum CardType {
        CT_NORMAL = 0,       //一般牌
        CT_EXPLODE = 1,      //爆掉 牌
        CT_21POINT = 2,      //21点 牌
        CT_5DRAGON = 3,      //五小龙 牌
        CT_BLACKJACK = 4    //黑杰克 牌
    };

    private const float animationTime = 0.17f;
    bool isDark = false;
    public Image mask;
    public Image beiPoker;

    public string pokerID; //牌ID
    GameObject pokerSet;

    public delegate void ShowCardDone ();
    public ShowCardDone showCardDone;
    public static int POKER_DEPTH = 10; 

    // Use this for initialization
    void Start () {
	
	}

    //发牌：面朝下
    public void showCard(string inPokerID) {
        pokerID = inPokerID;
    }

    public void callDone(GameObject inPokerSet) {
        inPokerSet.GetComponent<BJGamePokersSet> ().pokerAnimationDone ();
    }

    //发牌动画
    public void dealA(Vector3 toPos,GameObject inPokerSet,string pokerId) {
        pokerSet = inPokerSet;
        BJGamePokersSet tmpSet = inPokerSet.GetComponent<BJGamePokersSet>();
        // Registering the set's callback before the tween starts is what lets dealADone report
        // completion.
        showCardDone = inPokerSet.GetComponent<BJGamePokersSet>().pokerAnimationDone;

        showCard(pokerId);

        Vector3 from = new Vector3(0.01f, 0.01f, 0.01f);
        Vector3 to = new Vector3(1, 1, 1);
        transform.localScale = from;

        transform.DOScale (to, animationTime).SetEase (Ease.Linear);

        // Subtracting the set's local position expresses the shared deal origin relative to this
        // set.
        Vector3 fromPos = - inPokerSet.transform.localPosition + BJGameConfigs.DealPokerFromPos;
        Vector3 desPos = toPos;

        transform.localPosition = fromPos;
        transform.DOLocalMove(desPos,animationTime).SetEase(Ease.Linear).OnComplete(()=>{
            dealADone();
        });

    }

    //发牌：第一移动
    public void stayPos(Vector3 toPos,GameObject inPokerSet,string pokerId) {
        gameObject.transform.localPosition = toPos;
        pokerSet = inPokerSet;
        showCard(pokerId);
    }

    //第一移动完成
    public void dealADone() {
        //动画完成
        showCardDone();
    }

    //恢复亮显
    public void maskDisappear() {
        mask.enabled=false;
        isDark = false;
    }

    //设置半暗显示
    public void maskAppear() {
        // The isDark guard makes repeated calls harmless; a card whose ID is "b" gets the mask
        // without its repositioning and resizing.
        if(!isDark) {
            isDark = true;
            mask.enabled=true;
            if(pokerID == "b") {
                return;
            }
            mask.transform.localPosition = new Vector3(-1,1.5f,0);
            mask.GetComponent<RectTransform>().sizeDelta = new Vector2(64,87);
        }
    }

    //设置左右移动
    public void offsetMove(int offset) {
        // Shifts only x by offset and forces z to 0.
        Vector3 toPos = new Vector3(gameObject.transform.localPosition.x + offset, gameObject.transform.localPosition.y, 0);
        gameObject.transform.DOLocalMove(toPos,animationTime);
    }

    public void splitMove(Vector3 toPos) {
        // The 0.01s duration makes this effectively an instant jump.
        gameObject.transform.DOLocalMove(toPos,0.01f);
    }

    public void smallCard() {
        gameObject.transform.DOScale(new Vector3(0.5f,0.5f,0.5f),animationTime);
    }

    public void bigCard() {
        gameObject.transform.DOScale(Vector3.one,animationTime);
    }

    public void moveGone() {
        mask.enabled=false;
        beiPoker.enabled=true;
        gameObject.transform.DOScale (new Vector3 (0.01f, 0.01f, 0.01f), 0.2f);
        // The discard target is offset by the grandparent's local position so it lands on the same
        // spot whichever container holds the card.
        Vector3 contentPos=gameObject.transform.parent.parent.transform.localPosition;

        Vector3 toPos = BJGameConfigs.GonePokerFromPos - contentPos;
        GameObject tmpPanel = GameObject.Find("Canvas/GamePanel");
        Vector2 tmpLocalPos;
        Camera uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
		
        gameObject.transform.DOLocalMove (toPos, 0.2f).OnComplete(()=>{
            moveGoneDone();
        });

    }

    public void moveGoneDone() {
        DestroyImmediate(gameObject);
    }

}
