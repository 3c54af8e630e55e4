/*
 * Finds the first entry in m_ThemeAudio whose m_Name equals the given name, then has it play
 * through a caller-supplied AudioSource or stop. Null or empty names, and names with no match, do
 * nothing.
 */
using UnityEngine;

public class ThemeAudio : MonoBehaviour
{
	public ThemeCip[] m_ThemeAudio;
    
    
    public void PlaySound(string lSoundClip,AudioSource lAudioSource)
    {

        if (!string.IsNullOrEmpty(lSoundClip))
        {
            for (int i = 0; i < m_ThemeAudio.Length; i++)
            {
                if (m_ThemeAudio[i].m_Name == lSoundClip)
                {            
                    m_ThemeAudio[i].PlayClip(lAudioSource);

                    // Stopping here means later entries with the same name are never played.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Takes no AudioSource, so the matched ThemeCip does its own stopping.
    /// </summary>
    public void StopSound(string lSoundClip)
    {
        if (!string.IsNullOrEmpty(lSoundClip))
        {
            for (int i = 0; i < m_ThemeAudio.Length; i++)
            {
                if (m_ThemeAudio[i].m_Name == lSoundClip)
                {
                    m_ThemeAudio[i].StopClip();
                    break;
                }
            }
        }
    }
}
