using System;
using System.Collections.Generic;
using UnityEngine;

public enum ApplicationDataType
{
    APP_VERSION,
    APP_CONFIG
}

public enum eMB_CUSTOM_TRACKING_TYPE
{
    LOAD_START
}

/// <summary>
/// The in-game debug console: keeps the log entries, application data lines, custom texts, timers
/// and the debug functions and toggles registered by id, and logs through Debug.
/// </summary>
public static class MoonBug
{
    public enum eBehaviors
    {
        OFF,
        ON
    }

    public delegate void CustomFunctionCallback();

    public delegate void CustomToggleCallback(bool lState);

    public class Entry
    {
        public LogType m_Type;
        public string m_Message;
    }

    public class Function
    {
        public string m_Label;
        public CustomFunctionCallback m_Callback;
        public bool m_IsToggle;
        public bool m_State;
        public CustomToggleCallback m_ToggleCallback;
    }

    public static readonly List<Entry> Entries = new List<Entry>();
    public static readonly Dictionary<int, string> Data = new Dictionary<int, string>();
    public static readonly Dictionary<int, string> Texts = new Dictionary<int, string>();
    public static readonly Dictionary<int, Function> Functions = new Dictionary<int, Function>();
    public static readonly Dictionary<int, float> Timers = new Dictionary<int, float>();
    public static eBehaviors Behavior = eBehaviors.ON;
    public static bool Visible;

    static int s_NextId;

    /// <summary>
    /// OFF closes the console; Show still opens it.
    /// </summary>
    public static void State(eBehaviors lBehavior)
    {
        Behavior = lBehavior;
        Visible &= lBehavior == eBehaviors.ON;
    }

    public static void Show()
    {
        Visible = true;
    }

    public static void Log(string lMessage, bool lLogToConsole = true)
    {
        Add(LogType.Log, lMessage, lLogToConsole);
    }

    public static void LogWarning(string lMessage, bool lLogToConsole = true)
    {
        Add(LogType.Warning, lMessage, lLogToConsole);
    }

    public static void LogError(string lMessage, bool lLogToConsole = true)
    {
        Add(LogType.Error, lMessage, lLogToConsole);
    }

    public static void LogException(Exception lException, bool lLogToConsole = true)
    {
        Entries.Add(new Entry { m_Type = LogType.Exception, m_Message = lException.ToString() });
        if (lLogToConsole)
        {
            Debug.LogException(lException);
        }
    }

    static void Add(LogType lType, string lMessage, bool lLogToConsole)
    {
        Entries.Add(new Entry { m_Type = lType, m_Message = lMessage });
        if (lLogToConsole)
        {
            Debug.unityLogger.Log(lType, lMessage);
        }
    }

    public static void ApplicationData(ApplicationDataType lType, string lText)
    {
        ApplicationData((int)lType, lText);
    }

    public static void ApplicationData(int lId, string lText)
    {
        Data[lId] = lText;
    }

    public static void CustomText(int lId, string lText)
    {
        Texts[lId] = lText;
    }

    /// <summary>
    /// Registers a function under a new id when lId is -1, or relabels the function with that id;
    /// returns the id.
    /// </summary>
    public static int AddFunction(int lId, string lLabel, CustomFunctionCallback lCallback)
    {
        lId = Register(lId);
        Functions[lId] = new Function { m_Label = lLabel, m_Callback = lCallback };
        return lId;
    }

    public static int AddToggle(int lId, string lLabel, bool lState, CustomToggleCallback lCallback)
    {
        lId = Register(lId);
        Functions[lId] = new Function { m_Label = lLabel, m_IsToggle = true, m_State = lState, m_ToggleCallback = lCallback };
        return lId;
    }

    /// <summary>
    /// Presses the entry with that id: a function is called, a toggle flips and is told its new state.
    /// </summary>
    public static void Press(int lId)
    {
        Function lFunction = Functions[lId];
        if (lFunction.m_IsToggle)
        {
            lFunction.m_State = !lFunction.m_State;
            lFunction.m_ToggleCallback(lFunction.m_State);
        }
        else
        {
            lFunction.m_Callback();
        }
    }

    public static void RemoveFunction(int lId)
    {
        Functions.Remove(lId);
    }

    static int Register(int lId)
    {
        return lId < 0 ? s_NextId++ : lId;
    }

    public static void StartTimer(int lId)
    {
        Timers[lId] = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Returns the seconds since StartTimer with the same id, or 0 when it was not started.
    /// </summary>
    public static float EndTimer(int lId)
    {
        float lStart;
        if (!Timers.TryGetValue(lId, out lStart))
        {
            return 0f;
        }
        Timers.Remove(lId);
        return Time.realtimeSinceStartup - lStart;
    }
}
