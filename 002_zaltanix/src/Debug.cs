/*
 * Replaces UnityEngine.Debug for code that names Debug unqualified. It reports the debug-build
 * flag, switches Unity's logger on and off, and forwards line drawing to Unity. Its private
 * Internal* helpers forward to the matching UnityEngine.Debug log calls and carry Conditional
 * attributes, so calls to them survive only in editor or development builds. Chop splits a string
 * into fixed-size pieces.
 */
using UnityEngine;
using System;
using System.Diagnostics;

/// <summary>
/// Because this class sits in the global namespace, C# name lookup finds it before types brought in
/// by file-level using directives, so inside this file Unity's class must always be written as
/// UnityEngine.Debug.
/// </summary>
public class Debug
{
	#region 修改
	/// <summary>
	/// True in the editor and in players built as development builds; it only reports Unity's own
	/// flag.
	/// </summary>
	public static bool isDebugBuild { get => UnityEngine.Debug.isDebugBuild; }
	/// <summary>
	/// 关闭日志
	/// </summary>
	public static void DisableLogs() => UnityEngine.Debug.unityLogger.logEnabled = false;
	/// <summary>
	/// 打开日志
	/// </summary>
	public static void EnableLogs() => UnityEngine.Debug.unityLogger.logEnabled = true;
	#endregion

	#region Log

	/// <summary>
	/// With two Conditional attributes the compiler keeps a call only when DEVELOPMENT_BUILD or
	/// UNITY_EDITOR is defined where the call is compiled. Otherwise both the call and the
	/// evaluation of its arguments vanish, which is why each such helper must return void.
	/// </summary>
	[Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLog(object message)
    {
        UnityEngine.Debug.Log(message);
    }


    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLog(object message, UnityEngine.Object sender)
    {
        UnityEngine.Debug.Log(message, sender);
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLogFormat(string message)
    {
        // The message is the format string with no arguments, so text containing a placeholder
        // such as {0} makes the formatting throw instead of printing.
        UnityEngine.Debug.LogFormat(message);
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLogFormat(string message, UnityEngine.Object sender)
    {
        // The sender goes in as the single format argument, not as a context object: "hit {0}"
        // prints "hit " followed by the sender's ToString text.
        UnityEngine.Debug.LogFormat(message, new object[] { sender });
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLogWarning(object message)
    {
        UnityEngine.Debug.LogWarning(message);
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLogWarning(object message, UnityEngine.Object sender)
    {
        UnityEngine.Debug.LogWarning(message, sender);
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLogWarningFormat(string message)
    {
        UnityEngine.Debug.LogWarningFormat(message);
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLogWarningFormat(string message, UnityEngine.Object sender)
    {
        UnityEngine.Debug.LogWarningFormat(message, new object[] { sender });
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLogError(string message)
    {
        UnityEngine.Debug.LogError(message);
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLogError(string message, UnityEngine.Object sender)
    {
        UnityEngine.Debug.LogError(message, sender);
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLogErrorFormat(string message)
    {
        UnityEngine.Debug.LogErrorFormat(message);
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLogErrorFormat(string message, UnityEngine.Object sender)
    {
        UnityEngine.Debug.LogErrorFormat(message, new object[] { sender });
    }


    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLogAssert(string message)
    {
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLogAssert(string message, UnityEngine.Object sender)
    {
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLogAssertFormat(string message)
    {
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLogAssertFormat(string message, UnityEngine.Object sender)
    {
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLogException(Exception exception)
    {
        // Unity logs the exception as an error with its stack trace; in the sender overload,
        // clicking the console entry highlights that object.
        UnityEngine.Debug.LogException(exception);
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    private static void InternalLogException(Exception exception, UnityEngine.Object sender)
    {
        UnityEngine.Debug.LogException(exception, sender);
    }

    public static void Log(object message)
    {
    }

    public static void Log(object message, object sender)
    {
    }

    public static void LogFormat(string message)
    {
    }

    public static void LogFormat(string message, object sender)
    {
    }

    public static void LogWarning(object message)
    {
    }

    public static void LogWarning(object message, object sender)
    {
    }

    public static void LogWarningFormat(string message)
    {
    }

    public static void LogWarningFormat(string message, object sender)
    {
    }

    public static void LogError(object message, object sender)
    {
    }

    public static void LogError(object message)
    {
    }

    public static void LogErrorFormat(string message)
    {
    }

    public static void LogErrorFormat(string message, object sender)
    {
    }

    public static void LogException(Exception exception)
    {
    }

    public static void LogException(Exception exception, object sender)
    {
    }

    public static void Assert(object message)
    {
    }

    public static void Assert(object message, object sender)
    {
    }

    public static void AssertFormat(string message)
    {
    }

    public static void AssertFormat(string message, object sender)
    {
    }

    public static void Break()
    {
    }

    #endregion

    #region Draw

    public static void DrawLine(Vector3 a, Vector3 b)
    {
        // The duration defaults to zero, so the line shows in the Scene view for one frame and
        // must be issued every frame to stay visible.
        UnityEngine.Debug.DrawLine(a, b);
    }

    public static void DrawLine(Vector3 a, Vector3 b, Color color)
    {
        UnityEngine.Debug.DrawLine(a, b, color);
    }

    public static void DrawLine(Vector3 a, Vector3 b, Color color, float distance)
    {
        UnityEngine.Debug.DrawLine(a, b, color);
    }

    public static void DrawRay(Vector3 a, Vector3 b)
    {
    }

    public static void DrawRay(Vector3 a, Vector3 b, Color color)
    {
    }

    public static void DrawRay(Vector3 a, Vector3 b, Color color, float distance)
    {
    }

    #endregion

    /// <summary>
    /// Splits value into consecutive pieces of at most length characters, with the last piece
    /// holding the remainder. An empty string yields an empty array, and length must be positive
    /// because it is a divisor.
    /// </summary>
    private static string[] Chop(string value, int length)
    {
        int remaining = value.Length;
        // Ceiling division: for a 10-character value and length 4, count is (10 + 3) / 4 = 3.
        int count = (remaining + length - 1) / length;
        string[] parts = new string[count];
        for (int i = 0; i < count; i++)
        {
            // Mathf.Min trims the final piece: the 10/4 case takes Substring(0, 4), then
            // Substring(4, 4), then Substring(8, 2) once remaining has dropped to 2.
            parts[i] = value.Substring(i * length, Mathf.Min(length, remaining));
            remaining -= length;
        }
        return parts;
    }
}
