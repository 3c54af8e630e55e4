// Stand-in for the GameSparks real-time SDK (server not reachable): RTData packets hold real values; a session never connects and reports itself not ready.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using GameSparks.Api.Messages;
using GameSparks.RT;
using UnityEngine;

namespace GameSparks.RT
{
    /// <summary>A packet's payload: values stored by numeric key.</summary>
    public class RTData : IDisposable
    {
        readonly Dictionary<uint, object> m_Values = new Dictionary<uint, object>();

        public static RTData Get()
        {
            return new RTData();
        }

        public RTData SetLong(uint index, long value)
        {
            m_Values[index] = value;
            return this;
        }

        public RTData SetString(uint index, string value)
        {
            m_Values[index] = value;
            return this;
        }

        public long? GetLong(uint index)
        {
            object lValue;
            return m_Values.TryGetValue(index, out lValue) && lValue is long ? (long?)lValue : null;
        }

        public void Dispose()
        {
            m_Values.Clear();
        }

        public override string ToString()
        {
            StringBuilder lText = new StringBuilder(" {");
            foreach (KeyValuePair<uint, object> lEntry in m_Values)
            {
                lText.Append(" [").Append(lEntry.Key).Append(" ").Append(lEntry.Value).Append("] ");
            }
            return lText.Append("} ").ToString();
        }
    }

    /// <summary>A received packet; without a server none arrives.</summary>
    public class RTPacket
    {
        public int OpCode { get; private set; }
        public RTData Data { get; private set; }
    }

    public static class GameSparksRT
    {
        public enum DeliveryIntent
        {
            RELIABLE,
            UNRELIABLE,
            UNRELIABLE_SEQUENCED
        }
    }
}

/// <summary>A real-time session with the match's host; without a server it never connects, so Connect reports not ready a frame later.</summary>
public class GameSparksRTUnity : MonoBehaviour
{
    Action<bool> m_OnReady;

    public void Configure(MatchFoundMessage message, Action<int> onPlayerConnect, Action<int> onPlayerDisconnect, Action<bool> onReady, Action<RTPacket> onPacket)
    {
        m_OnReady = onReady;
    }

    public void Connect()
    {
        StartCoroutine(ReportNotReady());
    }

    IEnumerator ReportNotReady()
    {
        yield return null;
        if (m_OnReady != null)
        {
            m_OnReady(false);
        }
    }

    public void Disconnect()
    {
        StopAllCoroutines();
    }

    /// <summary>Returns the bytes sent: none, since the session never connects.</summary>
    public int SendData(int opCode, GameSparksRT.DeliveryIntent intent, RTData data, params int[] targetPlayers)
    {
        return 0;
    }
}
