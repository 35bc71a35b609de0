/// <summary>
/// 服务器地址
/// </summary>
public static class ServerINI
{
    /// <summary>
    /// Both base addresses end with a slash, so relative paths append directly.
    /// </summary>
    public const string host = "https://api.appserver.example/app/";
    public const string resHost = "https://res.appserver.example/prod/";
}
