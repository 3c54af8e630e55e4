using UnityEngine;

/// <summary>
/// An audio clip kept as an asset, so scenes and triggers can share it.
/// </summary>
public class AudioClipScriptableObject : ScriptableObject
{
    [SerializeField]
    private AudioClip m_AudioClip;

    public AudioClip AudioClip
    {
        get { return m_AudioClip; }
    }
}
