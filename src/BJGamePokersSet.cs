/*
 * Lays out and animates one player's blackjack cards, either as a single row or, after a split, as
 * two rows, and keeps per-row point totals for the point labels. Deals arrive through
 * bufferPokers, which runs addPoker at once when no deal is in flight and otherwise queues the
 * card id with its row index; pokerAnimationDone releases the next queued card through the
 * delayAddpoker coroutine. addPoker instantiates a card prefab from Resources, shifts the existing
 * row, starts the deal tween and feeds the card's value into addPokerPoint, whose totals
 * updateShowPoint pushes to the labels. splitPokers moves the second card to row two and re-seeds
 * both totals, and createPokers rebuilds a hand on reconnect. cleanPokers tears everything down
 * and resets the shared state for the next round.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

public class BJGamePokersSet : MonoBehaviour
{
    /// <summary>
    /// Card-type code read by showFlag; values 0 and 2 suppress the flag, and cleanPokers resets it
    /// to 0 through the property.
    /// </summary>
    public int _currentPokerTypeIndex = 0;
    public int currentPokerTypeIndex
    {
        get
        { return _currentPokerTypeIndex; }
        // Every assignment made through the property is logged.
        set
        {
            _currentPokerTypeIndex = value;
            Debug.Log("_currentPokerTypeIndex==>" + _currentPokerTypeIndex);
        }
    }

    /// <summary>
    /// Set when controlCardScale shrinks and packs row two, so a later call for row one knows to
    /// enlarge and re-spread that row first.
    /// </summary>
    private bool isline2ChangeSmall = false;
    //当前玩家一共有几路
    private int currentLineCount = 1;
    //当前一路一共有几张牌
    private int currentLinePokersCount = 1;
    /// <summary>
    /// Parent of every card and of the peek animation; cleanPokers also destroys whatever children
    /// remain under it.
    /// </summary>
    public Transform pokerParent;
    private GameObject doubleSprite;

    /// <summary>
    /// flag1 marks row one and flag2 row two; they share a parent that showFlag enables and Start
    /// and cleanPokers disable.
    /// </summary>
    public GameObject flag1;
    public GameObject flag2;

    private int doubleLineY1 = -40;
    private int doubleLineY2 = 22;

    /// <summary>
    /// True from the moment a card is dealt until pokerAnimationDone, hideIsAnimotion or
    /// cleanPokers clears it; while set, bufferPokers queues instead of dealing.
    /// </summary>
    private bool _isAnimation = false;
    
    
    private bool isAnimation
    {
        set { _isAnimation = value; }
        get { return _isAnimation; }
    }

    /// <summary>
    /// Parallel FIFO queues: entry i of dealPokerBuffer is a card id and entry i of
    /// splitIndexBuffer is the row index (0 or 1) it goes to; every add, remove and clear in this
    /// class touches both.
    /// </summary>
    public ArrayList dealPokerBuffer = new ArrayList();
    public ArrayList splitIndexBuffer = new ArrayList();

    private Vector3 evenStartPos = new Vector3(-36, -5, 0);
    private Vector3 oddStartPos = new Vector3(-52, -5, 0);

    /// <summary>
    /// Set by showSecondBanker after a face-down card is revealed; while it is set together with
    /// isLastBackground, addPoker creates no card. The flip branch of addPoker and cleanPokers
    /// clear it.
    /// </summary>
    public bool isBanker = false;
    //最后一次底牌
    [HideInInspector]
    public bool isLastBackground = false;

    /// <summary>
    /// Row one's card GameObjects in deal order, index 0 leftmost; splitPokers moves index 1 from
    /// here to row two.
    /// </summary>
    public ArrayList line1Pokers = new ArrayList();
    /// <summary>
    /// Base x for all row layouts: new cards land at offsetX plus a multiple of spacing when dealt,
    /// or of SplitSpacing when createPokerLine rebuilds split rows.
    /// </summary>
    private int offsetX = -13;
    private int spacing = 15;
    /// <summary>
    /// 分牌后间隔
    /// </summary>
    private int SplitSpacing = 28;

    /// <summary>
    /// Row y for an unsplit hand; createPokers derives the split rows from it as -15 + 45 = 30 and
    /// -15 - 35 = -50.
    /// </summary>
    private int singleLineY = -15;
    /// <summary>
    /// Row one's y after a split; splitPokers sets it 45 above the first card's y, createPokers to
    /// 30.
    /// </summary>
    private int line1PosY = -1;

    /// <summary>
    /// Per-row totals: atype counts every ace as 1, btype counts a row's first ace as 11 and later
    /// ones as 1, so A, A, 9 gives atype 11 and btype 21. PokerPoint is a struct, so these start at
    /// 0 and are reset field by field.
    /// </summary>
    private PokerPoint line1TotalPoint;
    private PokerPoint line2TotalPoint;

    /// <summary>
    /// Row one's point label; updateShowPoint enables it, while showFlag, pokerFlyBack and
    /// cleanPokers hide it.
    /// </summary>
    public GameObject point1;

    /// <summary>
    /// Row two's cards, filled by splitPokers, by addPoker once a split hand is dealt to split
    /// index 1, and by createPokerLine for Part2.
    /// </summary>
    public ArrayList line2Pokers = new ArrayList();

    private int line2PosY = -1;

    public GameObject point2;

    /// <summary>
    /// Set by splitPokers; the next delayAddpoker waits one frame instead of 0.5 seconds and then
    /// clears it.
    /// </summary>
    public bool isSplit = false;

    /// <summary>
    /// line1点数转换为A的情况下，重复
    /// </summary>
    int flagline1 = 0;
    /// <summary>
    /// Aces seen by TwoAPoint in each row; once a counter reaches 2, that row's later cards add
    /// their atype to btype.
    /// </summary>
    int flagline2 = 0;

    public int pos = -1;
    /// <summary>
    /// Start stores the instance that started last, so with several hands in a scene it refers to
    /// only one of them.
    /// </summary>
    public static BJGamePokersSet intance = null;

    // Use this for initialization
    void Start()
    {
        // Labels and flags start hidden until a deal, a reconnect or showFlag turns them on.
        point1.SetActive(false);
        point2.SetActive(false);
        flag1.transform.parent.gameObject.SetActive(false);
        flag1.SetActive(false);
        flag2.SetActive(false);

        intance = this;
    }

    /// <summary>
    /// 添加扑克，放入临时缓存
    /// </summary>
    /// <param name="pokerIndex"></param>
    public void bufferPokers(string pokerIndex, int splitIndex, int cardtype = 0)
    {
        Debug.Log("isAnimation=" + isAnimation);
        lock (dealPokerBuffer)
        {
            // When idle, the new card is appended and the front entry is dealt at once; that is
            // the new card unless hideIsAnimotion left older entries queued.
            if (!isAnimation)
            {
                isAnimation = true;
                dealPokerBuffer.Add(pokerIndex);
                splitIndexBuffer.Add(splitIndex);
                string pi = dealPokerBuffer[0].ToString();
                int si = (int)splitIndexBuffer[0];
                this.addPoker(pi, si);
                dealPokerBuffer.RemoveAt(0);
                splitIndexBuffer.RemoveAt(0);
            }
            else
            {
                // While a deal is in flight the card only waits; pokerAnimationDone dispatches it
                // later.
                dealPokerBuffer.Add(pokerIndex);
                splitIndexBuffer.Add(splitIndex);
            }
        }
    }

    public void popPokerAnimation()
    {
        // With an empty queue isAnimation stays false, so the next bufferPokers deals immediately.
        if (dealPokerBuffer.Count != 0 && splitIndexBuffer.Count != 0)
        {
            string pi = dealPokerBuffer[0].ToString();
            int si = (int)splitIndexBuffer[0];
            // The flag is set before the coroutine starts, so cards buffered during its delay
            // queue behind this one.
            isAnimation = true;
            StartCoroutine(delayAddpoker(pi, si));
            dealPokerBuffer.RemoveAt(0);
            splitIndexBuffer.RemoveAt(0);
        }
    }

    IEnumerator delayAddpoker(string pi, int si)
    {
        // Normal deals wait 0.5 seconds; the first dispatch after a split waits only one frame.
        if (!isSplit)
        {
            yield return new WaitForSeconds(0.5f);
            this.addPoker(pi, si);
        }
        else
        {
            yield return null;
            this.addPoker(pi, si);
            isSplit = false;
        }
    }

    public void pokerAnimationDone()
    {
        lock (dealPokerBuffer)
        {
            // Ends the current deal and starts the delayed dispatch of the next queued card, if
            // any.
            isAnimation = false;
            popPokerAnimation();
        }
    }

    public void hideIsAnimotion()
    {
        // Clears the in-flight flag without dispatching, so queued cards wait until the next
        // bufferPokers or pokerAnimationDone.
        isAnimation = false;
    }

    /// <summary>
    /// 重连时，创建扑克
    /// </summary>
    /// <param name="htable"></param>
    public void createPokers(Hashtable htable)
    {
        Vector3 localPosition = this.gameObject.transform.localPosition;
        // A Part2 entry means the hand was split: both rows are laid out at once at fixed y
        // values, with labels at y 15 and -75 and the second label taking the first label's x.
        if (htable.ContainsKey("Part2"))
        {
            line1PosY = singleLineY + 45;
            line2PosY = singleLineY - 35;
            point1.transform.localPosition = new Vector3(point1.transform.localPosition.x, 15, 0);
            point2.transform.localPosition = new Vector3(point1.transform.localPosition.x, -75, 0);
            // Marks the hand as two rows so later addPoker calls go to the row named by their
            // split index.
            currentLinePokersCount = 2;
            createPokerLine(htable["Part1"] as ArrayList, 1);
            createPokerLine(htable["Part2"] as ArrayList, 2);
        }
        else if (htable.ContainsKey("Part1"))
        {
            ArrayList pokers = htable["Part1"] as ArrayList;
            foreach (string pokerIndex in pokers)
            {
                // Each reconnect card shifts earlier cards left by spacing without animation, then
                // sits at offsetX + count*spacing + 12 with count taken before adding: one card
                // lands at -1, two at -16 and 14, three at -31, -1 and 29.
                this.offsetLine1(false);
                GameObject poker = Instantiate(Resources.Load("pokersPrefab/poker_" + pokerIndex, typeof(GameObject))) as GameObject;
                poker.transform.parent = pokerParent;
                poker.transform.localScale = new Vector3(1f, 1f, 1f);

                poker.GetComponent<BJGamePoker>().stayPos(new Vector3(offsetX + line1Pokers.Count * spacing + 12, singleLineY, 0), this.gameObject, pokerIndex);              
                line1Pokers.Add(poker);
                addPokerPoint(1, pokerIndex);
                // isLastBackground ends true only when the final Part1 card is the face-down id b,
                // so the next addPoker replaces that card instead of adding one.
                if (pokerIndex.Equals("b"))
                {
                    isLastBackground = true;
                }
                else
                {
                    isLastBackground = false;
                }
            }

            Debug.Log("isLastBackground="+isLastBackground);
        }
        // Runs even when neither key is present, showing the current totals.
        updateShowPoint();
    }
    //显示两张牌重连的时候（只有A和10的组合）
    public void createPokerLine(ArrayList pokersList, int index)
    {
        Vector3 localPosition = this.gameObject.transform.localPosition;
        // Split rows are rebuilt without shifting: cards sit at offsetX + count*SplitSpacing, that
        // is -13, 15, 43 for three cards, on the row y set by createPokers; an index other than 1
        // or 2 adds nothing.
        foreach (string pokerIndex in pokersList)
        {
            if (index == 1)
            {
                GameObject poker = Instantiate(Resources.Load("pokersPrefab/poker_" + pokerIndex, typeof(GameObject))) as GameObject;
                poker.transform.parent = pokerParent;
                poker.transform.localScale = new Vector3(1f, 1f, 1f);

                poker.GetComponent<BJGamePoker>().stayPos(new Vector3(offsetX + line1Pokers.Count * SplitSpacing, line1PosY, 0), this.gameObject, pokerIndex);
                line1Pokers.Add(poker);
                addPokerPoint(1, pokerIndex);
            }
            else if (index == 2)
            {
                GameObject poker = Instantiate(Resources.Load("pokersPrefab/poker_" + pokerIndex, typeof(GameObject))) as GameObject;
                poker.transform.parent = pokerParent;
                poker.transform.localScale = new Vector3(1f, 1f, 1f);

                poker.GetComponent<BJGamePoker>().stayPos(new Vector3(offsetX + line2Pokers.Count * SplitSpacing, line2PosY, 0), this.gameObject, pokerIndex);
                line2Pokers.Add(poker);
                addPokerPoint(2, pokerIndex);
            }
        }
    }

    /// <summary>
    /// 显示玩家第二张双倍底牌
    /// </summary>
    /// <param name="secondPokerIndex"></param>
    public void showSecondBanker(string secondPokerIndex)
    {
        ((GameObject)line1Pokers[line1Pokers.Count - 1]).GetComponent <BJGamePoker>().showCard(secondPokerIndex);
        // The revealed card's value is counted here, and isBanker then keeps the next addPoker
        // from running the flip-and-replace path on that card.
        addPokerPoint(1, secondPokerIndex);
        isBanker = true;
    }

    /// <summary>
    /// 控制牌的亮灭,亮哪一路亮一路
    /// </summary>
    /// <param name="split"></param>
    public void lightPoker(int split)
    {
        // All masks are cleared first; split 0 then masks row two, split 1 masks row one, and any
        // other value leaves both rows lit.
        showAll();
        if (split == 0)
        {
            darkLine2();
        }
        else if (split == 1)
        {
            darkLine1();
        }
    }

    public void controlCardScale(int split, bool isZoom = false)
    {
        // split 0 with isZoom enlarges row one and shrinks and packs row two; split 0 without
        // isZoom changes nothing.
        if (split == 0)
        {
            if (isZoom)
            {
                for (int i = 0; i < line1Pokers.Count; i++)
                {
                    ((GameObject)line1Pokers[i]).GetComponent<BJGamePoker>().bigCard();
                }
                // The first row-two card moves 8 right and each later card goes 15 right of its
                // already moved predecessor, one step nearer in z, so cards at x -13, 17, 47
                // become -5, 10, 25.
                for (int j = 0; j < line2Pokers.Count; j++)
                {
                    //第二路当成小牌
                    if (j == 0)
                    {
                        Vector3 initialPos = ((GameObject)line2Pokers[j]).transform.localPosition;
                        ((GameObject)line2Pokers[0]).transform.localPosition = new Vector3(initialPos.x + 8, initialPos.y, initialPos.z);
                    }
                    else if (j > 0)
                    {
                        Vector3 previousPos = ((GameObject)line2Pokers[j - 1]).transform.localPosition;//前一个牌的位置
                        ((GameObject)line2Pokers[j]).transform.localPosition = new Vector3(previousPos.x + 15, previousPos.y, previousPos.z - 1);
                    }
                    ((GameObject)line2Pokers[j]).GetComponent<BJGamePoker>().smallCard();
                }
                // Row two's flag shrinks to half size and row one's returns to full size, matching
                // the card sizes.
                smallCard(flag2);//line2的flag缩小
                bigCard(flag1);
                isline2ChangeSmall = true;
            }
        }
        else if (split == 1)
        {
            // Row two is enlarged and re-spread only if an earlier split-0 call packed it: its
            // first card moves 8 left and each later card goes 24 right of its predecessor.
            if (isline2ChangeSmall)
            {
                for (int i = 0; i < line2Pokers.Count; i++)
                {
                    ((GameObject)line2Pokers[i]).GetComponent<BJGamePoker>().bigCard();
                    if (i == 0)
                    {
                        Vector3 initialPos = ((GameObject)line2Pokers[i]).transform.localPosition;
                        ((GameObject)line2Pokers[0]).transform.localPosition = new Vector3(initialPos.x - 8, initialPos.y, initialPos.z);
                    }
                    else if (i > 0)
                    {
                        Vector3 previousPos = ((GameObject)line2Pokers[i - 1]).transform.localPosition;//前一个牌的位置
                        ((GameObject)line2Pokers[i]).transform.localPosition = new Vector3(previousPos.x + 15 + 9, previousPos.y, previousPos.z - 1);
                    }
                }
            }
            // Row one is then shrunk and packed as row two is in the split-0 case, whether or not
            // it was packed before.
            for (int i = 0; i < line1Pokers.Count; i++)
            {
                ((GameObject)line1Pokers[i]).GetComponent<BJGamePoker>().smallCard();
                if (i == 0)
                {
                    Vector3 initialPos = ((GameObject)line1Pokers[i]).transform.localPosition;
                    ((GameObject)line1Pokers[0]).transform.localPosition = new Vector3(initialPos.x + 8, initialPos.y, initialPos.z);
                }
                else if (i > 0)
                {
                    Vector3 previousPos = ((GameObject)line1Pokers[i - 1]).transform.localPosition;//前一个牌的位置
                    ((GameObject)line1Pokers[i]).transform.localPosition = new Vector3(previousPos.x + 15, previousPos.y, previousPos.z - 1);
                }
            }
            //进行放大缩小
            smallCard(flag1);
            bigCard(flag2);
        }
    }
    private void smallCard(GameObject obj)
    {
        Debug.LogError("分牌后缩小后操作的点数");
        // Both scale helpers tween over 0.01 seconds, which takes effect almost at once.
        obj.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.01f);
    }
    public void bigCard(GameObject obj)
    {
        obj.transform.DOScale(new Vector3(1, 1, 1), 0.01f);
    }
    /// <summary>
    /// 增加扑克
    /// </summary>
    /// <param name="pokerIndex"></param>
    public void addPoker(string pokerIndex, int splitIndex)
    {
        // Lighting follows the target row first, so the row receiving the card is the unmasked
        // one.
        lightPoker(splitIndex);
        Vector3 localPosition = this.gameObject.transform.localPosition;
        // Row numbers are 1-based here while the split index is 0-based.
        currentLineCount = splitIndex + 1;
        // A value of 1 means an unsplit hand, 2 a split hand.
        if (currentLinePokersCount == 1)
        {
            // Normal path: offsetLine1 passes -spacing to each existing card's offsetMove, the new
            // card starts at 1% scale and dealA takes it to offsetX + count*spacing with count
            // taken after adding, i.e. -13 + 15n for the nth card.
            if (!isLastBackground)//不是倒数第二张
            {
                offsetLine1();//向右偏移半个单位
                GameObject poker = Instantiate(Resources.Load("pokersPrefab/poker_" + pokerIndex, typeof(GameObject))) as GameObject;
                poker.transform.parent = pokerParent;
                poker.transform.localScale = new Vector3(0.01F, 0.01f, 0.01f);
                line1Pokers.Add(poker);
                poker.GetComponent<BJGamePoker>().dealA(new Vector3(offsetX + line1Pokers.Count * spacing, singleLineY, 0), this.gameObject, pokerIndex);
                addPokerPoint(1, pokerIndex);
                Debug.Log("line1Pokers.count1=" + line1Pokers.Count);
            }
            else if (!isBanker)
            {
                // With no card to replace, the method returns before the labels are refreshed.
                if (line1Pokers.Count == 0)
                {
                    return;
                }
                // The previous card was face-down and unrevealed: the new card is built hidden at
                // its position, the old card turns -120 degrees on y over 0.2 seconds, and on
                // completion the old card is destroyed and the new one takes its slot before
                // showCard and callDone run on it.
                GameObject poker = Instantiate(Resources.Load("pokersPrefab/poker_" + pokerIndex, typeof(GameObject))) as GameObject;
                poker.transform.parent = this.pokerParent;
                poker.transform.localScale = Vector3.one;
                poker.transform.localPosition = ((GameObject)line1Pokers[line1Pokers.Count - 1]).transform.localPosition;
                poker.SetActive(false);
                GameObject beiPoker = (GameObject)line1Pokers[line1Pokers.Count - 1];
                beiPoker.transform.DOLocalRotate(new Vector3(0, -120, 0), 0.2f)
                    .OnComplete(() =>
                    {
                        Destroy(beiPoker);
                        beiPoker = null;
                        poker.SetActive(true);
                        line1Pokers.RemoveAt(line1Pokers.Count - 1);//扔掉盖住的牌
                        line1Pokers.Add(poker);
                        ((GameObject)line1Pokers[line1Pokers.Count - 1]).GetComponent<BJGamePoker>().showCard(pokerIndex);
                        ((GameObject)line1Pokers[line1Pokers.Count - 1]).GetComponent<BJGamePoker>().callDone(this.gameObject);
                    });
                // Points are counted at once, before the flip finishes, so the label refreshed
                // below already includes this card.
                addPokerPoint(1, pokerIndex);
                isBanker = false;
            }
            // A face-down card marks the hand so the next card replaces it. With one or two cards
            // in the row and a first card whose btype is 10, the peek animation plays after 1
            // second; BgPokerAnimation is scheduled after 4 seconds either way.
            if (pokerIndex.Equals("b"))
            {
                if (line1Pokers.Count > 0 && line1Pokers.Count < 3)
                {
                    string pokerId = ((GameObject)line1Pokers[0]).GetComponent<BJGamePoker>().pokerID;
                    int type = getPokerPoint(pokerId).btype;
                    if (type == 10)
                    {
                        Invoke("lookPokerAnim", 1);
                    }
                }
                isLastBackground = true;
                Invoke("BgPokerAnimation", 4);
            }
            else
            {
                isLastBackground = false;
            }
        }
        else if (currentLinePokersCount == 2)
        {
            // After a split, the row is chosen by the split index passed to addPoker.
            if (currentLineCount == 1)//分牌后第一条线
            {
                // A row holding exactly one card, as right after a split, keeps that card in place
                // and the new card goes to offsetX + 2*spacing = 17; longer rows are shifted left
                // by spacing first.
                if (line1Pokers.Count != 1)
                {
                    this.offsetLine1();
                }
                GameObject poker = Instantiate(Resources.Load("pokersPrefab/poker_" + pokerIndex, typeof(GameObject))) as GameObject;
                poker.transform.parent = pokerParent;
                poker.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                line1Pokers.Add(poker);
                poker.GetComponent<BJGamePoker>().dealA(new Vector3(offsetX + line1Pokers.Count * spacing, line1PosY, 0), this.gameObject, pokerIndex);
                addPokerPoint(1, pokerIndex);
            }
            else if (currentLineCount == 2)//分牌后第二条线
            {
                if (line2Pokers.Count != 1)
                {
                    offsetLine2();
                }
                GameObject poker = Instantiate(Resources.Load("pokersPrefab/poker_" + pokerIndex, typeof(GameObject))) as GameObject;
                poker.transform.parent = pokerParent;
                poker.transform.localScale = new Vector3(0.01F, 0.01f, 0.01f);
                line2Pokers.Add(poker);
                poker.GetComponent<BJGamePoker>().dealA(new Vector3(offsetX + line2Pokers.Count * spacing, line2PosY, 0), this.gameObject, pokerIndex);
                addPokerPoint(2, pokerIndex);
            }
        }
        // Labels are refreshed on every path except the empty-row return above.
        updateShowPoint();
    }
    public void BgPokerAnimation()
    {
        // Plays the peek only for an unsplit hand and only while BJGameSelfManager.isSalfty is
        // set, then clears that flag, so each setting of it yields at most one delayed peek.
        if (currentLinePokersCount == 1 && BJGameSelfManager.isSalfty)
        {
            lookPokerAnim();
            BJGameSelfManager.isSalfty = false;
        }
    }
    public void lookPokerAnim()
    {
        if (currentLinePokersCount == 1)
        {
            // The last row-one card is hidden while the lookPokerPrefab animation plays 10 units
            // above it; the _playEndBack callback shows the card again and destroys the animation
            // object.
            GameObject BgpokerTweenPostion = ((GameObject)line1Pokers[line1Pokers.Count - 1]).gameObject;
            Vector3 pokerPos = BgpokerTweenPostion.transform.localPosition;
            GameObject lookPokerObj = Instantiate(Resources.Load("lookPokerPrefab")) as GameObject;

            lookPokerObj.transform.parent = pokerParent;
            lookPokerObj.transform.localScale = Vector3.one;
            lookPokerObj.transform.localPosition = new Vector3(pokerPos.x, pokerPos.y + 10, 0);
            BgpokerTweenPostion.SetActive(false);
            lookPokerObj.GetComponent<GifTexture>()._playEndBack = (GameObject obj) =>
            {
                BgpokerTweenPostion.SetActive(true);
                Destroy(lookPokerObj);
                lookPokerObj = null;
            };
        }
    }
    //一路牌向右偏移（根据动画效果）
    public void offsetLine1(bool isAnimation = true)
    {
        // Moves every row-one card by -spacing, either animated through offsetMove or, when
        // isAnimation is false, by editing x directly.
        for (int i = 0; i < line1Pokers.Count; i++)
        {
            if (isAnimation)
            {
                ((GameObject)line1Pokers[i]).GetComponent<BJGamePoker>().offsetMove(-spacing);
            }
            else
            {
                Vector3 initialPos = ((GameObject)line1Pokers[i]).transform.localPosition;
                ((GameObject)line1Pokers[i]).transform.localPosition = new Vector3(initialPos.x - spacing, initialPos.y, initialPos.z);
            }
        }
    }
    //直接设定位置
    public void offsetLine2(bool isAnimation = true)
    {
        // Same shift for row two; the immediate branch also sets z to 0, while offsetLine1 keeps
        // z.
        for (int i = 0; i < line2Pokers.Count; i++)
        {
            if (isAnimation)
            {
                ((GameObject)line2Pokers[i]).GetComponent<BJGamePoker>().offsetMove(-spacing);
            }
            else
            {
                Vector3 initialPos = ((GameObject)line2Pokers[i]).transform.localPosition;
                ((GameObject)line2Pokers[i]).transform.localPosition = new Vector3(initialPos.x - spacing, initialPos.y, 0);
            }
        }
    }
    /// <summary>
    /// 分牌
    /// </summary>
    public void splitPokers(string p1Index, string p2Index)
    {
        try
        {
            isSplit = true;
            // Two aces in row one mean each row will hold one ace after the split; resetting both
            // counters lets each ace count as 11 again when re-added below.
            if (flagline1 == 2)//这样写为了在两张A分牌时，让两路的A都重新从0开始统计
            {
                flagline1 = 0;
                flagline2 = 0;
            }
            // Row one's second card becomes row two and goes 35 below the first card's y, while
            // the first card rises 45. With fewer than two cards this index throws, and the catch
            // logs it.
            GameObject poker1 = ((GameObject)line1Pokers[1]);
            GameObject poker2 = (GameObject)line1Pokers[0];
            line2Pokers.Add(poker1);
            poker1.GetComponent<BJGamePoker>().splitMove(new Vector3(poker2.transform.localPosition.x, poker2.transform.localPosition.y - 35, 0));
            poker1.GetComponent<BJGamePoker>().smallCard();
            poker2.GetComponent<BJGamePoker>().splitMove(new Vector3(poker2.transform.localPosition.x, poker2.transform.localPosition.y + 45, 0));

            line1Pokers.Remove(poker1);
            currentLinePokersCount = 2;
            currentLineCount = 1;
            // Row y values derive from the first card's current y; a first card at y -15 gives
            // rows at 30 and -50, the same values createPokers uses.
            line1PosY = (int)poker2.transform.localPosition.y + 45;
            line2PosY = (int)poker2.transform.localPosition.y - 35;

            point1.SetActive(true);
            point2.SetActive(true);
            point1.GetComponent<BJGamePokerPoint>().move(new Vector3(point1.transform.localPosition.x, 15, 0));
            point2.GetComponent<BJGamePokerPoint>().move(new Vector3(point1.transform.localPosition.x, -75, 0));
            (line1TotalPoint).atype = 0;
            (line1TotalPoint).btype = 0;
            (line2TotalPoint).atype = 0;
            (line2TotalPoint).btype = 0;
            // Totals are zeroed and each row is re-seeded with its single card, so TwoAPoint
            // recounts aces per row.
            addPokerPoint(1, poker2.GetComponent<BJGamePoker>().pokerID);
            addPokerPoint(2, poker1.GetComponent<BJGamePoker>().pokerID);
            updateShowPoint();
            // Row two's extra card is queued first and dealt at once if nothing else is in flight;
            // row one's follows through the queue, and isSplit makes that dispatch wait one frame
            // instead of 0.5 seconds.
            this.bufferPokers(p2Index, 1);//补牌
            this.bufferPokers(p1Index, 0);//补牌
        }
        catch (System.Exception e)
        {
            Debug.LogError(e);
        }
    }
    /// <summary>
    /// 亮灭所有扑克
    /// </summary>
    public void darkAll()
    {
        darkLine1();
        darkLine2();
    }

    public void darkLine1()
    {
        for (int i = 0; i < line1Pokers.Count; i++)
        {
            ((GameObject)line1Pokers[i]).GetComponent<BJGamePoker>().maskAppear();
        }
    }

    public void darkLine2()
    {
        for (int i = 0; i < line2Pokers.Count; i++)
        {
            ((GameObject)line2Pokers[i]).GetComponent<BJGamePoker>().maskAppear();
        }
    }

    public void showAll()
    {
        for (int i = 0; i < line2Pokers.Count; i++)
        {
            ((GameObject)line2Pokers[i]).GetComponent<BJGamePoker>().maskDisappear();
        }
        for (int i = 0; i < line1Pokers.Count; i++)
        {
            ((GameObject)line1Pokers[i]).GetComponent<BJGamePoker>().maskDisappear();
        }
    }
    /// <summary>
    /// 扑克飞行
    /// </summary>
    public void pokerFlyBack(int lineIndex = 2)
    {
        //0表示指挥处理第一排牌的 动画，1表示指挥处理第二排牌的动画,2表示两排牌的都处理
        if (lineIndex == 0) { //第一排牌做处理
            // Row one only: each card's moveGone is scheduled through FrameDelayCall with delay
            // i*15, so cards leave one after another.
            for (int i = 0; i < line1Pokers.Count; i++) //这种情况只处理第一行
            {
                GameObject go = line1Pokers[i] as GameObject;
                FrameDelayCall.Add(new FrameDelayCall.DelayCall(go.GetComponent<BJGamePoker>().moveGone), i * 15, go.GetComponent<BJGamePoker>());
            }
            point1.SetActive(false);
        }

        else if (lineIndex == 1) {//第二排牌做处理
            for (int i = 0; i < line2Pokers.Count; i++) {//这种情况只处理第二行
                GameObject go = line2Pokers[i] as GameObject;
                FrameDelayCall.Add(new FrameDelayCall.DelayCall(go.GetComponent<BJGamePoker>().moveGone), i * 15, go.GetComponent<BJGamePoker>());
            }
            point2.SetActive(false);
        }

        else if (lineIndex == 2) {
            // One counter spans both rows, so row two continues the stagger: three cards in row
            // one and two in row two get delays 0, 15, 30, 45, 60.
            int j = 0;
            for (int i = 0; i < line1Pokers.Count; i++)
            {
                GameObject go = line1Pokers[i] as GameObject;
                FrameDelayCall.Add(new FrameDelayCall.DelayCall(go.GetComponent<BJGamePoker>().moveGone), j * 15, go.GetComponent<BJGamePoker>());
                j++;
            }
            point1.SetActive(false);
            for (int i = 0; i < line2Pokers.Count; i++)
            {
                GameObject go = line2Pokers[i] as GameObject;
                FrameDelayCall.Add(new FrameDelayCall.DelayCall(go.GetComponent<BJGamePoker>().moveGone), j * 15, go.GetComponent<BJGamePoker>());
                j++;
            }
            point2.SetActive(false);
        }
        // The double banner is removed together with the cards.
        if (doubleSprite != null)
        {
            Destroy(doubleSprite);
        }
    }
    /// <summary>
    /// 显示选择下注区的牌路
    /// </summary>
    /// <param name="lineIndex">Line index.</param>
    public void showSelectLine(int lineIndex)
    {

        // Unlike lightPoker, any lineIndex other than 0 selects row two and masks row one.
        if (lineIndex == 0)
        {
            for (int i = 0; i < line2Pokers.Count; i++)
            {
                ((GameObject)line2Pokers[i]).GetComponent<BJGamePoker>().maskAppear();
            }
            for (int i = 0; i < line1Pokers.Count; i++)
            {
                ((GameObject)line1Pokers[i]).GetComponent<BJGamePoker>().maskDisappear();
            }
        }
        else
        {
            for (int i = 0; i < line2Pokers.Count; i++)
            {
                ((GameObject)line2Pokers[i]).GetComponent<BJGamePoker>().maskDisappear();
            }
            for (int i = 0; i < line1Pokers.Count; i++)
            {
                ((GameObject)line1Pokers[i]).GetComponent<BJGamePoker>().maskAppear();
            }
        }
    }
    /// <summary>
    /// 清理扑克
    /// </summary>
    public void cleanPokers()
    {
        // Each card is destroyed with a 0.5-second delay.
        for (int i = 0; i < line2Pokers.Count; i++)
        {
            GameObject go = line2Pokers[i] as GameObject;
            if (go != null)
            {
                Destroy(go, 0.5f);
                go = null;
            }
        }
        for (int i = 0; i < line1Pokers.Count; i++)
        {
            GameObject go = line1Pokers[i] as GameObject;
            if (go != null)
            {
                Destroy(go, 0.5f);
                go = null;
            }
        }
        // Through FrameDelayCall.AddTime with 0.5, every child still under pokerParent is
        // destroyed too, which also removes objects held in neither list, such as the peek
        // animation. Destroy takes effect at end of frame, so GetChild(i) stays valid through the
        // loop.
        FrameDelayCall.AddTime(new FrameDelayCall.DelayCall(() =>
        {
            if (pokerParent != null)
            {
                int childCount = pokerParent.childCount;
                for (int i = 0; i < childCount; i++)
                {
                    Destroy(pokerParent.GetChild(i).gameObject);
                }
            }
        }), 0.5f);
        // The lists are emptied at once while their objects remain until the delayed destroy.
        line2Pokers.Clear();
        line1Pokers.Clear();
        currentLinePokersCount = 1;
        currentLineCount = 1;
        // Totals and ace counters return to zero so the next hand starts unsplit with fresh sums.
        line1TotalPoint.atype = 0;
        line1TotalPoint.btype = 0;
        line2TotalPoint.atype = 0;
        line2TotalPoint.btype = 0;
        flagline1 = 0;//将line1的总点数中出现a的标志数设为0
        flagline2 = 0;//将line2的总点数中出现a的标志数设为0
        isLastBackground = false;
        isBanker = false;
        point1.transform.localPosition = new Vector3(0, -40, 0);
        point2.transform.localPosition = new Vector3(0, -40, 0);
        point1.GetComponent<BJGamePokerPoint>().bigCard();
        point2.GetComponent<BJGamePokerPoint>().bigCard();

        point1.SetActive(false);
        point2.SetActive(false);
        flag1.transform.parent.gameObject.SetActive(false);
        bigCard(flag1);
        bigCard(flag2);

        flag1.SetActive(false);
        flag2.SetActive(false);
        // Pending deals are discarded and the in-flight flag cleared, so the next bufferPokers
        // deals immediately.
        dealPokerBuffer.Clear();
        splitIndexBuffer.Clear();
        isAnimation = false;
        // Set through the property, so the reset is logged; showFlag then shows nothing until a
        // new type is set.
        currentPokerTypeIndex = 0;
        if (doubleSprite != null)
        {
            Destroy(doubleSprite);
            doubleSprite = null;
        }

        isline2ChangeSmall = false;

        // Frees assets no longer referenced, such as card prefabs loaded for the finished hand.
        Resources.UnloadUnusedAssets();
    }

    public void showDouble()
    {
        // The banner is parented to this hand at (0, -60); pokerFlyBack and cleanPokers destroy
        // it.
        doubleSprite = Instantiate(Resources.Load("BJGameDoubleTitle")) as GameObject;
        doubleSprite.transform.parent = this.transform;
        doubleSprite.transform.localScale = Vector3.one;
        doubleSprite.transform.localPosition = Vector3.zero;
        doubleSprite.transform.localPosition = new Vector3(0, -60, 0);
    }

    /// <summary>
    /// 显示旗子
    /// </summary>
    public void showFlag()
    {
        if (currentPokerTypeIndex == 0 || currentPokerTypeIndex == 2)//牌型为0,2的情况下不显示旗子（未玩，池非）
        {
            return;
        }
        // Single hand: flag1 goes to x offsetX + 13 = 0, y -5, and replaces row one's label.
        flag1.transform.parent.gameObject.SetActive(true);
        if (currentLinePokersCount == 1)
        {
            flag1.GetComponent<BJGamePokerFlag>().showFlag(currentPokerTypeIndex);
            flag1.transform.localPosition = new Vector3(offsetX + 13, -5, 0);
            flag1.SetActive(true);
            point1.SetActive(false);
        }
        else if (currentLinePokersCount == 2)
        {
            // Split hand: the flag goes on the row last dealt to, 6 or 9 above that row's y, e.g.
            // 36 or -41 for rows at 30 and -50, and that row's label is hidden.
            if (currentLineCount == 1)
            {
                flag1.GetComponent<BJGamePokerFlag>().showFlag(currentPokerTypeIndex);
                flag1.transform.localPosition = new Vector3(offsetX + 13, line1PosY + 6, 0);
                flag1.SetActive(true);
                point1.SetActive(false);
            }
            else if (currentLineCount == 2)
            {
                flag2.GetComponent<BJGamePokerFlag>().showFlag(currentPokerTypeIndex);
                flag2.transform.localPosition = new Vector3(offsetX + 13, line2PosY + 9, 0);
                flag2.SetActive(true);
                point2.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 对应列显示点数
    /// </summary>
    private void updateShowPoint()
    {
        // Row one's label is enabled only while the row has cards and atype is at most 21; it is
        // not disabled here, and its content is refreshed either way.
        if (line1Pokers.Count != 0 && line1TotalPoint.atype <= 21)
        {
            point1.SetActive(true);
        }
        point1.GetComponent<BJGamePokerPoint>().showPokerPoint(line1TotalPoint);


        // Row two's label is enabled once row two has cards.
        if (line2Pokers.Count != 0)
        {
            point2.SetActive(true);
        }
        point2.GetComponent<BJGamePokerPoint>().showPokerPoint(line2TotalPoint);
    }

    private void addPokerPoint(int index, string pokerIndex)
    {
        // Index 1 updates row one and any other index row two; atype is added here, btype in
        // TwoAPoint.
        if (index == 1)
        {
            PokerPoint point = getPokerPoint(pokerIndex);
            line1TotalPoint.atype += point.atype;
            TwoAPoint("line1TotalPoint", point);
        }
        else
        {
            PokerPoint point = getPokerPoint(pokerIndex);
            line2TotalPoint.atype += point.atype;
            TwoAPoint("line2TotalPoint", point);
        }
    }

    private void TwoAPoint(string str, PokerPoint ppT)
    {
        // Aces (btype 11) bump the row's counter first; while the counter is below 2 the card adds
        // its btype, afterwards its atype. For non-aces both values match, so only second and
        // later aces differ: A, A, 9 adds 11, 1, 9 to btype.
        if (str.Equals("line2TotalPoint"))
        {
            if (ppT.btype == 11)
            {
                flagline2 = flagline2 + 1;
            }
            this.line2TotalPoint.btype += flagline2 >= 2 ? ppT.atype : ppT.btype;
        }
        else
        {
            if (ppT.btype == 11)
            {
                flagline1 = flagline1 + 1;
            }
            this.line1TotalPoint.btype += flagline1 >= 2 ? ppT.atype : ppT.btype;
        }
    }
    private PokerPoint getPokerPoint(string pokerStr)
    {
        // Skips the id's first character and reads the rest as rank: 1 is an ace, 2 to 9 count
        // face value, and T, J, Q and K count 10.
        string str = pokerStr.Substring(1);
        PokerPoint pp;
        pp.atype = 0;
        // A remainder not listed below leaves both values 0, so such a card adds nothing to the
        // totals.
        pp.btype = 0;
        if (str.Equals("1"))
        {
            pp.atype = 1;
            pp.btype = 11;
        }
        else if (str.Equals("2"))
        {
            pp.atype = 2;
            pp.btype = 2;
        }
        else if (str.Equals("3"))
        {
            pp.atype = 3;
            pp.btype = 3;
        }
        else if (str.Equals("4"))
        {
            pp.atype = 4;
            pp.btype = 4;
        }
        else if (str.Equals("5"))
        {
            pp.atype = 5;
            pp.btype = 5;
        }
        else if (str.Equals("6"))
        {
            pp.atype = 6;
            pp.btype = 6;
        }
        else if (str.Equals("7"))
        {
            pp.atype = 7;
            pp.btype = 7;
        }
        else if (str.Equals("8"))
        {
            pp.atype = 8;
            pp.btype = 8;
        }
        else if (str.Equals("9"))
        {
            pp.atype = 9;
            pp.btype = 9;
        }
        else if (str.Equals("T"))
        {
            pp.atype = 10;
            pp.btype = 10;
        }
        else if (str.Equals("J"))
        {
            pp.atype = 10;
            pp.btype = 10;
        }
        else if (str.Equals("Q"))
        {
            pp.atype = 10;
            pp.btype = 10;
        }
        else if (str.Equals("K"))
        {
            pp.atype = 10;
            pp.btype = 10;
        }
        return pp;
    }

}
