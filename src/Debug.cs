using UnityEngine;

/// <summary>
/// Kinds of message for the project's Debug.
/// </summary>
public enum DLogType
{
    Log,
    Warning,
    Error
}

/// <summary>
/// The project's own Debug. Being global it wins over UnityEngine.Debug in every script, and it
/// hands each message on to the engine's log by its kind.
/// </summary>
public static class Debug
{
    public static void Log(object message)
    {
        UnityEngine.Debug.Log(message);
    }

    public static void Log(object message, DLogType type)
    {
        if (type == DLogType.Error)
            UnityEngine.Debug.LogError(message);
        else if (type == DLogType.Warning)
            UnityEngine.Debug.LogWarning(message);
        else
            UnityEngine.Debug.Log(message);
    }

    public static void LogWarning(object message, DLogType type)
    {
        Log(message, type == DLogType.Error ? DLogType.Error : DLogType.Warning);
    }

    public static void LogError(object message)
    {
        UnityEngine.Debug.LogError(message);
    }

    public static void DrawLine(Vector3 from, Vector3 to, Color color)
    {
        UnityEngine.Debug.DrawLine(from, to, color);
    }
}
