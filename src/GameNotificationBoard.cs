/*
 * Shows a scrolling notification banner fed by static message queues keyed by priority. showBoard
 * queues a message and, the first time, creates the board from Resources under the Canvas.
 * getMessageShow scrolls one message at a time, always taking the oldest message from the
 * highest-priority level that has any. When the scroll finishes, textShowDone resets the text and
 * calls getMessageShow again, so the queue drains in a chain. When no messages are left the
 * background fades out and the board is destroyed.
 */
using UnityEngine;
using Cyrador;
using DG.Tweening;
using System.Collections.Generic;

public class GameNotificationBoard : MonoBehaviour
{
    public enum MessageLevel
    {
        Highest_level = 0,
        High_level = 1,
        Normal_level = 2
    }

    public static GameObject gameNotificationBoard = null;

    public bool isShowing = false;

    public UnityEngine.UI.Text textLabel;

    public UnityEngine.UI.Image bgimage;

    private MessageLevel _MessagesLevel = MessageLevel.Normal_level;

    /// <summary>
    /// Levels with no messages are removed from this dictionary, which the ContainsKey checks in
    /// getMessageShow depend on.
    /// </summary>
    public static Dictionary<MessageLevel, List<string>> messageslevel = new Dictionary<MessageLevel, List<string>>();

    public static void showBoard(string messageStr, MessageLevel _Messagelevel)
    {
        List<string> _LisTeachmessage = new List<string>();
        if (messageslevel.ContainsKey(_Messagelevel))
        {
            messageslevel[_Messagelevel].Add(messageStr);
        }
        else
        {
            _LisTeachmessage.Add(messageStr);
            messageslevel.Add(_Messagelevel, _LisTeachmessage);
        }
        Debug.Log("messageslevel .Count==>" + messageslevel.Count +"/"+ messageslevel[_Messagelevel].Count);
        // After the board is destroyed, Unity's overloaded null check treats this reference as
        // null, so the next message creates a new board.
        if (gameNotificationBoard != null)
        {
            gameNotificationBoard.GetComponent<GameNotificationBoard>().getMessageShow();
        }
        else
        {
            gameNotificationBoard = (UnityEngine.GameObject)GameObject.Instantiate(Resources.Load("GameNotificationBoard", typeof(UnityEngine.GameObject)));//引用类型
            gameNotificationBoard.transform.parent = GameObject.Find("Canvas").transform;//指定父亲
            gameNotificationBoard.GetComponent<GameNotificationBoard>().getMessageShow();
            gameNotificationBoard.transform.localPosition = new Vector3(0, 55, 0);
            float w = UGUI_RootHelper.intance.mRootWidth;
            float h = UGUI_RootHelper.intance.mRootHight;
            gameNotificationBoard.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);//设置大小，超出就自动动态裁剪
        }
        gameNotificationBoard.transform.localScale = new Vector3(1, 1, 1);
    }

    void Awake()
    {
        // Keeps the board alive across scene loads, so the static reference stays valid until the
        // fade-out destroys it.
        GameObject.DontDestroyOnLoad(this.gameObject);
    }

    public void getMessageShow()
    {
        if (messageslevel.Count == 0)
        {
            AlphaTolight(1f, 0f);
            return;
        }
        // Calls that arrive during a scroll only queue their message; the chain through
        // textShowDone shows it later.
        if (isShowing)
        {
            return;
        }
        AlphaTolight(0f, 1f);

        isShowing = true;

        string message = string.Empty;
        // Highest_level is checked first, then High_level, then Normal_level; index 0 is the
        // oldest message in that level.
        if (messageslevel.ContainsKey(MessageLevel.Highest_level))
        {
            message = messageslevel[MessageLevel.Highest_level][0];
            _MessagesLevel = MessageLevel.Highest_level;
        }
        else if (messageslevel.ContainsKey(MessageLevel.High_level))
        {
            message = messageslevel[MessageLevel.High_level][0];
            _MessagesLevel = MessageLevel.High_level;
        }
        else if (messageslevel.ContainsKey(MessageLevel.Normal_level))
        {
            message = messageslevel[MessageLevel.Normal_level][0];
            _MessagesLevel = MessageLevel.Normal_level;
        }
        
        textLabel.text = message;

        float _parentPosX = textLabel.transform.parent.localPosition.x;//父节点位置

        float bgWidth = bgimage.GetComponent<RectTransform>().sizeDelta.x;

        // Moves the text far enough left to pass the background fully. For example, with the
        // parent at 350, a background width of 600 and text width 400, the target is 350 - 1050 =
        // -700.
        float offsetX = _parentPosX - ( bgWidth + textLabel.preferredWidth + 50 );

        float speed = 5f;
        int _messageLength =UserData.GetStringLength(textLabel.text);
        // The duration grows with message length. A length of 42 from GetStringLength gives 42 /
        // 5f = 8.4 seconds.
        textLabel.transform.parent.DOLocalMoveX(offsetX, _messageLength / speed).SetEase(Ease.Linear).OnComplete(() =>
        {
            textShowDone();
        });

        messageslevel[_MessagesLevel].Remove(message);
        Debug.Log("一条公告结束==》" +messageslevel[_MessagesLevel].Count);
        if (messageslevel[_MessagesLevel].Count<=0)
        {
            // Removing the emptied level keeps a later ContainsKey check from reading index 0 of
            // an empty list.
            messageslevel.Remove(_MessagesLevel);

        }
    }

    public void textShowDone()
    {
        isShowing = false;
        textLabel.text = string.Empty;
        // Putting the text back at X 350 gives the next message the same starting point that
        // offsetX assumes.
        textLabel.transform.parent.localPosition = new Vector3(350f, 0f, 0f);
        getMessageShow();
    }

    void Test()
    {
        AlphaTolight(0f, 1f);
        gameNotificationBoard = this.gameObject;
        textLabel.text = "<color=#fdff21>【系统公告】 ";
        float _parentPosX = textLabel.transform.parent.localPosition.x;//父节点位置

        float bgWidth = bgimage.GetComponent<RectTransform>().sizeDelta.x;

        float offsetX = _parentPosX - ( bgWidth + textLabel.preferredWidth + 50 );

        float speed = 5f;
        textLabel.transform.parent.DOLocalMoveX(offsetX, textLabel.text.Length / speed).SetEase(Ease.Linear).OnComplete(() =>
        {
            textShowDone();
        });
    }
    /// <summary>
    /// Fades the background alpha over one second. One second later it destroys the board, but only
    /// if this was a fade to 0 and no new message has started.
    /// </summary>
    private void AlphaTolight(float startAlpha, float endalpha)
    {
        UGUI_TweenAlpha.Begin(this.bgimage.gameObject, 1f, endalpha, startAlpha);
        FrameDelayCall.AddTime(() =>
        {
            if (endalpha == 0f && gameNotificationBoard && !isShowing)
            {
                Object.Destroy(gameNotificationBoard);
            }
        }, 1f);
    }

}
