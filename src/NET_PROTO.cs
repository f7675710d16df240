/// <summary>
/// Chat packet types as ChatDataHandler switches on them; the ids are those of ChatProtocol.
/// </summary>
public static class NET_PROTO
{
    public const int IDEL = ChatProtocol.IDLE;
    public const int CHAT_LOGIN = ChatProtocol.UPID_CHAT_LOGIN;
    public const int CHAT_MSG = ChatProtocol.UPID_CHAT_MSG;
    public const int CHAT_ONLINE_LIST = ChatProtocol.UPID_ONLINE_LIST;
    public const int UPID_CHANGE_INFO = ChatProtocol.UPID_CHANGE_INFO;
    public const int UPID_CHANGE_ROOM_INFO = ChatProtocol.UPID_CHANGE_ROOM_INFO;
    public const int UPID_CHAT_NOTIFY = ChatProtocol.UPID_CHAT_NOTIFY;
    public const int UPID_CLEAN_CHAT = ChatProtocol.UPID_CLEAN_CHAT;
}
