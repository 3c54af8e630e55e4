using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the game logs, and apart from it its errors and exceptions.
/// </summary>
public sealed class GameLog : ILogHandler
{
    public readonly List<string> m_Lines = new List<string>();
    public readonly List<string> m_Errors = new List<string>();

    public void LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args)
    {
        (logType == LogType.Error || logType == LogType.Exception ? m_Errors : m_Lines).Add(string.Format(format, args));
    }

    public void LogException(Exception exception, UnityEngine.Object context)
    {
        m_Errors.Add(exception.ToString());
    }
}
