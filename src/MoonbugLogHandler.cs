/*
 * Routes Unity's log output to MoonBug by log type, formatting each message with string.Format
 * before passing it on; the context object is ignored.
 */
using System;
using UnityEngine;

public class MoonbugLogHandler : ILogHandler
{
    public void LogException(Exception exception, UnityEngine.Object context)
    {
        MoonBug.LogException(exception, false);
    }

    public void LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args)
    {
        switch(logType)
        {
            case LogType.Log:
                MoonBug.Log(string.Format(format, args), false);
                break;
            case LogType.Warning:
                MoonBug.LogWarning(string.Format(format, args), false);
                break;
            case LogType.Error:
                MoonBug.LogError(string.Format(format, args), false);
                break;
            // Exception-type messages are wrapped in a new Exception so they reach
            // MoonBug.LogException; asserts are reported as errors, and other types are dropped.
            case LogType.Exception:
                MoonBug.LogException(new Exception(string.Format(format, args)), false);
                break;
            case LogType.Assert:
                MoonBug.LogError(string.Format(format, args), false);
                break;
            default:
                break;
        }    
    }    
}
