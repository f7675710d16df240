/// <summary>
/// Numeric message ids for the chat connection, written in hex and grouped under a private base of
/// 0.
/// </summary>
public static class ChatProtocol
{
    private const int UPID_MSGBASE_CHATBASE = 0x0000;

    /// <summary>
    /// REQ, IDLE and the private base are all 0; ACK is 0xffff, that is 65535, the largest value a
    /// 16-bit unsigned field holds.
    /// </summary>
    public const int REQ = 0x0000;
    public const int ACK = 0xffff;

    public const int IDLE = 0x0000;
    public const int UPID_CHAT_LOGIN = 0x0001;       // 聊天登陆
    public const int UPID_CHAT_MSG = 0x0002;         // 普通聊天消息
    public const int UPID_CHAT_ROOMCHANGE = 0x0003;  // 频道变更消息
    public const int UPID_CHAT_ONLINE = 0x0004;      // 上线通知消息 
    public const int UPID_CHAT_OFFLINE = 0x0005;     // 下线通知消息
    public const int UPID_ONLINE_LIST = 0x0006;     // 在线列表
    public const int UPID_CHANGE_INFO = 0x0007;     // 修改玩家信息
    public const int UPID_NEW_MISSION = 0x0008;     //当任务触发，服务器会发送新增任务消息
    public const int UPID_CHECK_MISSION = 0x0009;        //检查任务完成状况
    /// <summary>
    /// Hex literals: 0x0010 to 0x0014 are 16 to 20 in decimal, and UPID_CLEAN_CHAT's 0x0099 is 153.
    /// </summary>
    public const int UPID_COMPLETE_MISSION = 0x0010;        //完成任务
    public const int UPID_ADD_FRIEND = 0x0011;       // 添加好友
    public const int UPID_ADD_FRIEND_RESPOND = 0x0012;       //回应好友添加请求
    public const int UPID_CHANGE_ROOM_INFO = 0x0013;       //聊天修改房间信息
    public const int UPID_CHAT_NOTIFY = 0x0014;      //一般聊天通知消息
   
    public const int UPID_CLEAN_CHAT = 0x0099;       // 玩家登陆时，告知客户端以前的聊天记录可以清空了

}
