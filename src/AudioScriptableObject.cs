/*
 * Theme asset that maps clip names to ThemeCip entries. PlaySound and StopSound each scan the
 * array for the first entry whose m_Name equals the requested name and pass the call to it. Null
 * or empty names are ignored, and nothing happens when no entry matches.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "New Audio", menuName = "Theme/Audio")]
public class AudioScriptableObject : ScriptableObject 
{
    public ThemeCip[] m_ThemeAudio;

    public void PlaySound(string lSoundClip, AudioSource lAudioSource)
    {
        if(string.IsNullOrEmpty(lSoundClip))
            return;

        for(int i = 0; i < m_ThemeAudio.Length; ++i)
        {
            if(m_ThemeAudio[i].m_Name == lSoundClip)
            {
                m_ThemeAudio[i].PlayClip(lAudioSource);
                break;
            }
        }
    }

    /// <summary>
    /// Unlike PlaySound this takes no AudioSource, so the matched entry stops the clip on its own.
    /// </summary>
    public void StopSound(string lSoundClip)
    {
        if(string.IsNullOrEmpty(lSoundClip))
            return;
        
        for(int i = 0; i < m_ThemeAudio.Length; ++i)
        {
            if(m_ThemeAudio[i].m_Name == lSoundClip)
            {
                m_ThemeAudio[i].StopClip();
                break;
            }
        }       
    }
}
