/// <summary>
/// Kinds of network events: connect, message, logout, numbered zero to two.
/// </summary>
public enum NetActionType : int
{
    Connect,
    Message,
    Logout
}
