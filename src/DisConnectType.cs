/// <summary>
/// Two ways a connection can end, numbered zero and one.
/// </summary>
public enum DisconnectType : int
{
    System,
    Meddle
}
