/*
 * Pages a strip of three help images sideways in response to drags, and shows arrows and page
 * flags for the current page. Start lays the pages out in a row and takes the step between them.
 * Each press allows one drag to move the strip one page with iTween, and SetArrow updates the
 * indicators from currentX.
 */
using UnityEngine;

public class HelpMove : MonoBehaviour {

    #region 检测拖动还是点击
    private bool isLeft;
    private bool  isRight;
    /// <summary>
    /// Set by the first drag event after a press, so one press moves at most one page.
    /// </summary>
    private bool isTouch;
    private bool isOnDrag;
    #endregion

    public GameObject leftArrow;
    public GameObject rightArrow;

    public GameObject[] sprites = new GameObject[3];

    public GameObject flagOne;
    public GameObject flagTwo;
    public GameObject flagThree;

    /// <summary>
    /// Target x of the strip: 0, -Movelength or -2*Movelength for pages one to three.
    /// </summary>
    public int currentX;

    int Movelength;

    void OnDrag(Vector2 delta)
    {
        if (!isTouch)
        {
            // A positive delta goes back a page, unless this press already went the other way; at
            // currentX 0 there is no earlier page.
            if (delta.x > 0.5f && !isLeft)//往左滑动
            {
                isRight = true;
                isOnDrag = true;
                if (currentX < 0)
                {
                    RightMove();
                }                
            }
            else if (delta.x < -0.5f && !isRight)//往右滑动
            {
                isLeft = true;
                isOnDrag = true;
                // Moves only while the strip has not reached the third page.
                if (currentX > -Movelength*2)
                {
                    LeftMove();
                }
            }
            isTouch = true;
        }
    }

    /// <summary>
    /// 往右边滑动
    /// </summary>
    public void RightMove()
    {
        // Switched on only around MoveTo and restored afterwards, so other tweens keep the global
        // setting.
        iTween.Defaults.isLocal = true;
        iTween.MoveTo(gameObject, new Vector3(currentX + Movelength, 0, 0), 0.50f);//第一个参数，iTween对象。第二个参数, ...加上一张图的长度就能移动到下一张，可以增加缓动。第三个参数时间。第四个transform的rotation。第五个transform的scale
        iTween.Defaults.isLocal = false;
        // currentX takes the tween target at once, not the moving position.
        currentX = currentX + Movelength;
        SetArrow();
    }

    /// <summary>
    /// 往左边滑动
    /// </summary>
    public void LeftMove()
    {
        isOnDrag = true;
        iTween.Defaults.isLocal = true;
        iTween.MoveTo(gameObject, new Vector3(currentX - Movelength, 0, 0), 0.50f);//第一个参数，iTween对象。第二个参数, ...加上一张图的长度就能移动到下一张，可以增加缓动。第三个参数时间。第四个transform的rotation。第五个transform的scale
        iTween.Defaults.isLocal = false;
        currentX = currentX - Movelength;
        SetArrow();
    }

    /// <summary>
    /// Clears the per-press flags so the next drag can move again.
    /// </summary>
    void OnPress()
    {
        isTouch = false;
        isLeft=false;
        isRight=false;
        SetArrow();
        Debug.Log(currentX);
    }

    private void SetArrow()
    {
        if (currentX == 0)//最后一个 第一张图显示
        {
            rightArrow.SetActive(true);
            leftArrow.SetActive(false);
            flagOne.SetActive(true);
            flagTwo.SetActive(false);
            flagThree.SetActive(false);
        }
        else if (currentX == -Movelength)//最后一个 第二张图显示
        {
            rightArrow.SetActive(true);
            leftArrow.SetActive(true);
            flagOne.SetActive(false);
            flagTwo.SetActive(true);
            flagThree.SetActive(false);
        }
        else if (currentX == -Movelength * 2)//最后一个 第三张图显示
        {
            rightArrow.SetActive(false);
            leftArrow.SetActive(true);
            flagOne.SetActive(false);
            flagTwo.SetActive(false);
            flagThree.SetActive(true);
        }
    }


    void Start()
    {

        sprites[0].transform.localPosition = new Vector3(0, 0, -1);
        // Example: localScale.x 200 puts the pages at 0, 296 and 592, so Movelength is 296.
        sprites[1].transform.localPosition = new Vector3(sprites[1].transform.localScale.x + 96, 0, -1);
        sprites[2].transform.localPosition = new Vector3((sprites[2].transform.localScale.x + 96) * 2, 0, -1);

        Movelength = (int)sprites[1].transform.localPosition.x;
        ShowNew();
    }

    void OnClick()
    {
     
        if (isOnDrag)
        {
            isOnDrag=false;
        }

    }
    public void ShowNew()
    {
        gameObject.transform.localPosition = new Vector3(0, 0, 0);
        currentX = (int)gameObject.transform.localPosition.x;
        // A zero delta matches neither branch but sets isTouch, so drags are ignored until the
        // next OnPress.
        OnDrag(new Vector2(0, 0));
        SetArrow();
    }
}
