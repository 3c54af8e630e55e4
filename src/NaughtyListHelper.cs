/*
 * Loads a newline-separated list of blocked words from the streaming assets folder and checks user
 * text against it without regard to case. The load runs as a coroutine started in Awake. Until it
 * finishes, or if it fails, the list is empty and every check returns null.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NaughtyListHelper : SingletonMonoBehaviour<NaughtyListHelper>
{
    private List<string> m_NaughtyList;

    public override void Awake()
    {
        base.Awake();

        m_NaughtyList = new List<string>();
        StartCoroutine(_LoadNaughtyList());
    }

    private IEnumerator _LoadNaughtyList()
    {
        WWW lData = new WWW(Application.streamingAssetsPath + "/NaughtyList.txt");
        yield return lData;
        if (string.IsNullOrEmpty(lData.error))
        {
            _ProcessNaughtyList(lData.text);
        }
        else
        {
            Debug.LogError("Error reading naughty list: " + lData.error);
        }
    }
    
    private void _ProcessNaughtyList(string lLoadedText)
    {
        // Splitting on '\n' keeps an empty last entry when the file ends with a newline; an empty
        // input then matches that entry but returns an empty string, which IsOnNaughtyList does
        // not count as a match.
        m_NaughtyList = new List<string>(lLoadedText.Split('\n'));
        for (int i = 0; i < m_NaughtyList.Count; i++)
        {
            // Certain edits editors will add a \r before the \n
            m_NaughtyList[i] = m_NaughtyList[i].Replace("\r", string.Empty);
        }
        Debug.Log(string.Format("Naughty List reads {0} bad words longfrom ({1}) to ({2}).", m_NaughtyList.Count, m_NaughtyList[0], m_NaughtyList[m_NaughtyList.Count - 1]));
    }

    public bool IsOnNaughtyList(string lValue)
    {
        return !string.IsNullOrEmpty(CheckForNaughtyWords(lValue));
    }

    public string CheckForNaughtyWords(string lValue)
    {
        if (m_NaughtyList == null)
        {
            throw new Exception("NaughtyList does not exist, something has gone terribly wrong here.");
        }

        lValue = lValue.Trim();

        for (int i = 0; i < m_NaughtyList.Count; i++)
        {
            if (lValue.Equals(m_NaughtyList[i], StringComparison.OrdinalIgnoreCase))
            {
                return m_NaughtyList[i];
            }
        }

        // Multi-word text is checked word by word, e.g. "hello BadWord" fails as a whole, then
        // matches the entry for "BadWord"; the pieces hold no spaces, so the recursion goes only
        // one level deep.
        if (lValue.Contains(" "))
        {
            string[] lSplit = lValue.Split(' ');
            for (int i = 0; i < lSplit.Length; i++)
            {
                string lResult = CheckForNaughtyWords(lSplit[i]);
                if (!string.IsNullOrEmpty(lResult))
                {
                    return lResult;
                }
            }
        }

        return null;
    }
}
