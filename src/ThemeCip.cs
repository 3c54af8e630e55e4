/*
 * Pairs a name with an AudioPoolRandomClip and passes play and stop requests through to it.
 * PlayClip sends null as the second argument.
 */
using UnityEngine;

[System.Serializable]
public class ThemeCip
{
    public string m_Name;

	public AudioPoolRandomClip m_AudioPoolRandomClip;

    public void PlayClip(AudioSource lAudioSource)
    {
        m_AudioPoolRandomClip.PlayClip(lAudioSource, null);
    }

    public void StopClip()
    {
        m_AudioPoolRandomClip.Stop();
    }




}
