/*
 * Keeps a serialized list of named UI sounds, each wrapping an AudioPoolRandomClip, and looks them
 * up by exact name. SoundList offers the names for selection, with "No Audio" placed first.
 * GenerateAllStyles passes every loaded AudioClip to CreateStyle. CreateStyle builds an entry
 * through CreateFromAudioClip, which wraps the clip with CreatePoolClip and then
 * CreateRandomPoolClip, and appends it with AddStyle. The [ExecuteInEditMode] attribute lets the
 * component run in the editor as well as in play mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class UISoundManager : SingletonMonoBehaviour<UISoundManager>
{

    [Serializable]
    public class UISoundSettings
    {
        public string m_SoundName = string.Empty;
        public AudioPoolRandomClip m_Audio;
    }

    /// <summary>
    /// Snapshot of m_SoundSettingsList that the SoundList getter rebuilds on every read.
    /// </summary>
    private UISoundSettings[] m_SoundList;
    public List<UISoundSettings> m_SoundSettingsList;

    public string[] SoundList
    {
        get
        {
            List<string> names = new List<string>();
            // "No Audio" occupies index 0, so list entry i appears at index i + 1. A null list
            // yields just this one name.
            names.Add("No Audio");
            m_SoundList = m_SoundSettingsList != null ? m_SoundSettingsList.ToArray() : new UISoundSettings[0];
            for(int i = 0; i < m_SoundList.Length; i++)
            {
                names.Add( m_SoundList[i].m_SoundName );
            }

            return names.ToArray();
        }
    }

    /// <summary>
    /// Looks in the styles set in the scene (m_SoundSettingsList). Returns null for an empty or unset
    /// list without logging; only a non-empty list with no exact name match logs an error.
    /// </summary>
    public AudioPoolRandomClip GetSound( string lName )
    {

        if( m_SoundSettingsList != null && m_SoundSettingsList.Count > 0 )
        {
            for (int S = 0; S < m_SoundSettingsList.Count; S++)
            {
                // Uses ordinal string equality, so the match is case-sensitive. With duplicate
                // names, the first entry wins.
                if (m_SoundSettingsList[S].m_SoundName == lName )
                {
                    return m_SoundSettingsList[S].m_Audio;
                }
            }
            Debug.LogError("Cant Find Sound:" + lName);
        }
        return null;
    }

    public bool m_Debug = false;

    public void CreateStyle( AudioClip lAudioClip )
    {
        UISoundSettings _NewStyle = new UISoundSettings();

        AudioPoolRandomClip lPoolStyle = new AudioPoolRandomClip();
        AudioPoolClip lPoolClip = new AudioPoolClip();

        if(m_SoundSettingsList != null && m_SoundSettingsList.Count > 0 )
        {
            foreach( UISoundSettings _Style in m_SoundSettingsList )
            {
                // Compares the clip's unmodified name with each stored name.
                if(lAudioClip.name == _Style.m_SoundName )
                {
                    Debug.LogError("There is already a style associated with the clip '" + lAudioClip.name + "'. A new style will not be created.");                  
                    return;
                }
            }
        }
        else
        {
            // A null or empty list is replaced with a new list before the entry is added.
            m_SoundSettingsList = new List<UISoundSettings>();
        }

        // Underscores become spaces, so a clip named ui_click is stored as "ui click".
        _NewStyle.m_SoundName = lAudioClip.name.Replace('_', ' ');
        _NewStyle.m_Audio = CreateFromAudioClip(lAudioClip);

        AddStyle(_NewStyle);
    }

    public AudioPoolRandomClip CreateRandomPoolClip(AudioPoolClip lAudioPoolClip)
    {
        AudioPoolRandomClip pool = new AudioPoolRandomClip();
        pool.m_Clips = new AudioPoolClip[] { lAudioPoolClip };

        return pool;
    }

    public AudioPoolRandomClip CreateRandomPoolClip(AudioPoolClip[] lAudioPoolClips)
    {
        AudioPoolRandomClip pool = new AudioPoolRandomClip();
        // Stores the array reference as passed, so later changes to that array show through the
        // pool.
        pool.m_Clips = lAudioPoolClips;

        return pool;
    }

    public AudioPoolRandomClip CreateFromAudioClip(AudioClip lAudioClip)
    {
        AudioPoolRandomClip pool = new AudioPoolRandomClip();
        AudioPoolClip audioClip = new AudioPoolClip();

        audioClip = CreatePoolClip(lAudioClip);
        pool = CreateRandomPoolClip(audioClip);

        return pool;
    }

    public AudioPoolClip CreatePoolClip(AudioClip lAudioClip)
    {
        AudioPoolClip pool = new AudioPoolClip();
        pool.m_Clip = lAudioClip;
        return pool;
    }


    public void AddStyle(UISoundSettings lStyle)
    {
        this.m_SoundSettingsList.Add(lStyle);
    }

    public void GenerateAllStyles()
    {
        // FindObjectsOfTypeAll returns every AudioClip currently loaded, including assets that are
        // not referenced in the scene. Each one goes through CreateStyle's duplicate test.
        AudioClip[] labels = Resources.FindObjectsOfTypeAll(typeof(AudioClip)) as AudioClip[];

        for (int i = 0; i < labels.Length; i++)
        {
            CreateStyle(labels[i]);
        }
    }

    void Update()
    {

    }
}
