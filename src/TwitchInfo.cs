/*
 * Holds an idle animation name, a twitch list and a time range. RandomTIme picks a float between
 * m_MinTime and m_MaxTime, inclusive.
 */
using UnityEngine;

[System.Serializable]
public class TwitchInfo
{
    public string m_IdleAnimation = string.Empty;
    public float m_MinTime;
    public float m_MaxTime;
    public string[] m_TwitchList;
    
    public float RandomTIme()
    {
        return Random.Range(m_MinTime, m_MaxTime);
    }
}
