/*
 * Routes task-server socket messages to matching handler methods when the player logged in to the
 * task server. Awake turns the component off otherwise, so Start never subscribes to the "Socket"
 * object's receive event. Each incoming message id picks one handler call on that socket handler.
 * The static message fields are shared state that handleDone clears.
 */
using UnityEngine;
public class BJTaskServerGameDataSocketHandler : MonoBehaviour {
    /// <summary>
    /// -1 marks that no message is pending; handleDone restores it.
    /// </summary>
    public static int currentMsgHead = -1;
    public static string currentMsgBody;
    public static bool isHaveData = false;

    BJGameSceneManager gameSceneManager;
    BJTaskServerSocketHandler socketHandler;
    void Awake()
    {
        gameObject.GetComponent<BJTaskServerGameDataSocketHandler>().enabled = LoginSceneManager.IsTaskSever;
    }
    // Use this for initialization
    void Start() {
        socketHandler = GameObject.Find("Socket").GetComponent<BJTaskServerSocketHandler>();
        socketHandler.OnReceive += handle;
    }

    void OnDestroy()
    {
        // Stays null when Start never ran because Awake disabled the component, so there is
        // nothing to unsubscribe.
        if (socketHandler != null)
        {
            socketHandler.OnReceive -= handle;
        }
    }

    public void handle(int msgHead, string msgBody)
    {
        Debug.Log("MSG ID:(" + msgHead + ")==>" + msgHead + ":" + msgBody);
        // Ids 10243 and 10244 are accepted but deliberately do nothing; any other unlisted id only
        // logs a warning.
        switch (msgHead)
        {
            case 134227968:
                socketHandler.TASKSERVER_LOGIN(msgBody);
                break;
            case 134227969://任务系统
                socketHandler.TASKSERVER_TASK_GameCenter(msgBody);
                break;
            case 134227970://swf聊天
                socketHandler.TASKSERVER_CHAT(msgBody);
                break;

            case 10243://Unity聊天  大厅
                break;

            case 10244://Unity聊天    游戏内
                break;
            case 134227973:
                socketHandler.TASKSERVER_ONLINE(msgBody);
                break;
            case 134227974:
                socketHandler.TASKSERVER_MSG(msgBody);
                break;

            case 134227975:
                socketHandler.TASKSERVER_LABA_NOTIFY(msgBody);
                break;

            default:
                Debug.LogWarning("未写处理方法的消息");
                break;
        }
    }

    /// <summary>
    /// Resets all three static fields at once, so they never keep a stale head or body after
    /// handling.
    /// </summary>
    public static void handleDone()
    {
        currentMsgHead = -1;
        currentMsgBody = null;
        isHaveData = false;
    }
}
