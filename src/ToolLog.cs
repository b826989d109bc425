/*
 * Prefixes each message with the user value in brackets and sends it to Unity's normal log or
 * error log.
 */
using UnityEngine;

/// <summary>
/// 按开发者分类的日志
/// </summary>
public static class ToolLog
{
    public static void Log(LogUser user, string msg)
    {
        Debug.Log("[" + user + "] " + msg);
    }

    public static void LogError(LogUser user, string msg)
    {
        Debug.LogError("[" + user + "] " + msg);
    }
}
