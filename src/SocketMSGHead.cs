/// <summary>
/// Integer message codes for a socket protocol: room-server ids from 0x3200 to 0x3214, general game
/// ids from 0x3000 to 0x301B, and baccarat table ids from 0x3050. It is the shortest of the three
/// message-head classes, ending at 0x3060. It agrees with GameSocketMSGHead on every code it
/// defines except 0x3058.
/// </summary>
public static class SocketMSGHead
{
    public const int OGID_MSGBASE_ROOMMSGBASE = 0x3200;

    /// <summary>
    /// ACK sets bit 27 alone; OR'ed with 0x3001 it yields 0x08003001, and REQ, being 0, leaves an
    /// id unchanged.
    /// </summary>
    public const int REQ = 0x00000000;
    public const int ACK = 0x08000000;

    /// <summary>
    /// Equals OGID_MSGBASE_ROOMMSGBASE, so login opens the room-server range.
    /// </summary>
    public const int OGID_ROOMSVR_LOGIN = 0x3200;
    public const int OGID_ROOMSVR_ENTERROOM = 0x3201;
    public const int OGID_ROOMSVR_STARTGAME = 0x3202;
    public const int OGID_ROOMSVR_BC = 0x3203;
    public const int OGID_ROOMSVR_IDLE = 0x3204;
    public const int OGID_ROOMSVR_RETURN_HALL = 0x3205;
    public const int OGID_ROOMSVR_GETTHPOOLCOINS = 0x3206;
    public const int OGID_ROOMSVR_GETCANENTERCHANNELS = 0x3207;
    public const int OGID_ROOMSVR_REQUESTHELPBOX = 0x3208;
    public const int OGID_ROOMSVR_REFRESH = 0x320B;
    public const int OGID_ROOMSVR_CHECKMISSIONRULE = 0x320C;
    public const int OGID_ROOMSVR_ONQUERYFREECHARGEINFO = 0x320D;
    public const int OGID_ROOMSVR_REQUPDATEMONEY = 0x320E;
    public const int OGID_ROOMSVR_SENDIMMERSEINFO = 0x320F;
    public const int OGID_ROOMSVR_SENDSERVERSTATUSREADY = 0x3210;
    public const int OGID_ROOMSVR_SENDMSG = 0x3211;
    public const int OGID_ROOMSVR_PVP = 0x3212;
    public const int OGID_ROOMSVR_BET = 0x3213;
    public const int OGID_ROOMSVR_TEST = 0x3214;


    /// <summary>
    /// General game ids count up from this base: 0x3013, for example, is base + 19.
    /// </summary>
    public const int OGID_MSG_BASE = 0x3000;
    public const int OGID_ENTERCHANNEL = 0x3001;
    public const int OGID_EXITCHANNEL = 0x3002;
    public const int OGID_ESCAPE = 0x3003;
    public const int OGID_TRUSTEXIT = 0x3004;
    public const int OGID_ACKERR = 0x3005;
    public const int OGID_GAMEOVERALL = 0x3006;
    public const int OGID_GAMEBREAK = 0x3007;
    public const int OGID_TRUSTPLAY = 0x3008;
    public const int OGID_GAMEREENTER = 0x3009;
    public const int OGID_SVRPROPERTY = 0x300A;
    public const int OGID_CLIENTSETUP = 0x300B;
    public const int OGID_GAMECOINCHG = 0x300C;
    public const int OGID_NOTIFY_MSG = 0x300D;
    public const int OG_RGS_MULTIPLE = 0x300E;
    public const int OG_RGS_STARTGAME = 0x300F;
    public const int OG_RGS_NOTIFYTIP = 0x3010;

    public const int OG_RGS_ROOMPROPERTY = 0x3011;
    public const int OG_USERREGISTER = 0x3012;
    public const int OGID_PLAYERLEAVE = 0x3013;
    public const int OGID_GAME_CHANGESEAT = 0x3014;
    public const int OGID_ROOM_CHANGESEAT = 0x3015;
    public const int OGID_SEND_CARDER = 0x3016;
    public const int OGID_ROOM_CLIENTSTANDUP = 0x3017;
    public const int OGID_GAME_BUYGAMECOIN = 0x3018;
    public const int OGID_GAME_USERLIST = 0x3019;
    public const int OGID_GAME_STATE = 0x301A;
    public const int OGID_GAME_MSG = 0x301B;
    

    public const int GLID_BASE_BACCARAT = 0x3050;
    public const int GLID_BACCARAT_BOSS_INFO = 0x3051;
    public const int GLID_BACCARAT_ROOM_INFO = 0x3052;
    public const int GLID_BACCARAT_CONTINUE = 0x3053;
    public const int GLID_BACCARAT_DESK_INFO = 0x3054;
    public const int GLID_BACCARAT_PLACE = 0x3055;
    public const int GLID_BACCARAT_BET = 0x3056;
    public const int GLID_BACCARAT_STANDUP = 0x3057;

    /// <summary>
    /// Named GLID_BACCARAT_LASTBET in the other two message-head classes.
    /// </summary>
    public const int GLID_BACCARAT_DEAL = 0x3058;
    public const int GLID_BACCARAT_RESULT = 0x3059;
	
    public const int GLID_BACCARAT_BETINFO = 0x305A;
    public const int GLID_BACCARAT_PLAYER_SMILIE = 0x305B;
    /// <summary>
    /// 0x305C is named GLID_BLACKJACK_PLAYEREXP in BlackJackMessageHead.
    /// </summary>
    public const int GLID_BACCARAT_FIGHT_INFO = 0x305C;
    public const int GLID_BACCARAT_USE_PROP = 0x305D;
    public const int GLID_BACCARAT_PLAYER_COIN = 0x305E;
    public const int GLID_BACCARAT_PLAYER_CHIP = 0x305F;
    /// <summary>
    /// Last table id here; GameSocketMSGHead goes on to 0x3064.
    /// </summary>
    public const int GLID_BACCARAT_FRIEND = 0x3060;
															
};
