using UnityEngine;

/// <summary>
/// The game's log: the parts of a message are joined by spaces and handed to the engine's log.
/// </summary>
public static class DortanorLog
{
    public static void Log(params object[] message)
    {
        Debug.Log(Join(message));
    }

    public static void Warning(params object[] message)
    {
        Debug.LogWarning(Join(message));
    }

    public static void Error(params object[] message)
    {
        Debug.LogError(Join(message));
    }

    public static void Print(params object[] message)
    {
        Debug.Log(Join(message));
    }

    private static string Join(object[] message)
    {
        return string.Join(" ", message);
    }
}
