/*
 * Wraps a Unity legacy Animation component so that switching clips can pass through optional
 * transition clips. Play first starts the current clip's "_Out" clip if it exists, then the new
 * clip's "_In" clip if it exists, and queues the target clip behind whatever started first.
 * PlayAnimation does each immediate start, either as a crossfade or as a hard play from a
 * fractional time offset.
 */
using System;
using UnityEngine;
public class FFAnimation
{
	public FFAnimation( Animation lAnimation )
	{
		m_Animation = lAnimation;
	}

	public Animation GetAnimation
	{
		get
		{
			return m_Animation;
		}

		set
		{
			m_Animation = value;
		}
	}

	/// <summary>
	/// Example: current clip "Run", new clip "Jump", and both Run_Out and Jump_In exist. Run_Out
	/// starts now, then Jump_In and Jump are queued behind it. Crossfade and offset apply only to
	/// the clip started immediately.
	/// </summary>
	public void Play( String lAnimationClipName, float lCrossFade = 0f, float lTimeOffset = 0f )
	{
		if ( m_Animation != null && !String.IsNullOrEmpty( lAnimationClipName ) )
		{
			String animIn;
			Boolean hasExitAnimation = false;

			if ( m_Animation.clip != null )
			{
				animIn = String.Format( "{0}_Out", m_Animation.clip.name );
				// Unity objects convert to bool, so this is true only when a clip with that name
				// exists.
				if (m_Animation.GetClip(animIn))
                {
                    PlayAnimation(animIn, lCrossFade, lTimeOffset);
                    hasExitAnimation = true;
				};
			}

			// This becomes the clip the next Play exits from. If the name is unknown, GetClip
			// gives null and the next call looks for no "_Out" clip.
			m_Animation.clip = m_Animation.GetClip(lAnimationClipName);
			animIn = String.Format("{0}_In", lAnimationClipName);
			if (m_Animation.GetClip(animIn) != null)
			{
				if (hasExitAnimation)
                {
                    m_Animation.PlayQueued(animIn);
                } else
				{
					PlayAnimation(animIn, lCrossFade, lTimeOffset);
				}
				m_Animation.PlayQueued(lAnimationClipName);
			}
			else if (hasExitAnimation)
			{
				// Play under the hood of the exit animation
				m_Animation.PlayQueued(lAnimationClipName);
			}
			else
			{
				PlayAnimation(lAnimationClipName, lCrossFade, lTimeOffset);
			}
		}
	}

	private void PlayAnimation( String lAnimationClipName, float lCrossFade, float lTime )
	{
		if ( m_Animation != null && m_Animation[lAnimationClipName] != null )
		{
			if ( lCrossFade > 0f )
			{
				// lTime is a fraction of clip length: 0.5 on a 2-second clip starts at 1 second.
				m_Animation[lAnimationClipName].time = m_Animation[lAnimationClipName].length * lTime;
				m_Animation.CrossFade( lAnimationClipName, lCrossFade );
			}
			else
			{
				m_Animation[lAnimationClipName].time = m_Animation[lAnimationClipName].length * lTime;
				m_Animation.Play( lAnimationClipName );
			}
		}
	}

	/// <summary>
	/// Stop and Queue do not check for null and need an Animation to be set.
	/// </summary>
	public void Stop()
	{
		m_Animation.Stop();
	}
	
	public void Queue( String lAnimationClipName )
	{
		m_Animation.PlayQueued( lAnimationClipName );
	}

	private Animation m_Animation;
}
