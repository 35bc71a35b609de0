/// <summary>
/// Socket command ids, all below 65536, so each fits sixteen unsigned bits.
/// </summary>
public enum SocketMessageCMD : int
{
    MSG_NONE = 0,
    MSG_TIMELAPSE = 1,

    MSG_LOGIN = 10,
    MSG_LOGOUT = 11,
    /*****聊天部分******/
    MSG_CHAT = 10001,

   
    MSG_ERROR = 65530,
    MSG_MAX = 65531,
}
