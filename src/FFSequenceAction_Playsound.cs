/*
 * Sequence action that either stops the AudioSource or asks the ThemeManager singleton to play the
 * named clip on it.
 */
using UnityEngine;
using System;

[Serializable]
public class FFSequenceAction_Playsound : FFSequenceAction
{
	public AudioSource 		m_AudioSource;
	public string 			m_SoundClip;
	public bool 			m_Stop;

	public override UnityEngine.Object Receiver 
	{
		get 
		{
			return m_AudioSource;
		}
		
		set 
		{
			m_AudioSource = value as AudioSource;
		}	
	}
	
	public override void DoEvent()
	{
		if(m_Stop==true)
		{
			if (m_AudioSource != null)
			{
				m_AudioSource.Stop();
			}
		}
		else
		{
			// Unlike the stop path, this branch passes m_AudioSource without checking it for null.
			ThemeManager.Instance.PlaySound(m_SoundClip, m_AudioSource);
		}
	}
}
