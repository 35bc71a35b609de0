using UnityEngine;

/// <summary>
/// The app's log, written through Debug.
/// </summary>
public static class DebugConsole
{
    public static void Log(string msg)
    {
        Debug.Log(msg);
    }

    public static void LogError(string msg)
    {
        Debug.LogError(msg);
    }
}
