using UnityEngine;

/// <summary>
/// Plays a character's clips by name on one legacy Animation. The manager carries the clips;
/// PreLoadAnimation puts them on the character model's Animation, which becomes m_Animation.
/// </summary>
public class AnimationManager : MonoBehaviour
{
	public enum ePLayType
	{
		Play,
		CrossFade,
		Queued
	}

	public Animation m_Animation;

	[SerializeField]
	private AnimationClip[] m_AnimationClips = new AnimationClip[0];

	/// <summary>
	/// Adds the manager's clips, under their own names, to lAnimation (or, when null, to the
	/// current m_Animation, else this object's own Animation). Clips it already holds are kept.
	/// </summary>
	public void PreLoadAnimation(Animation lAnimation)
	{
		if (lAnimation != null)
		{
			m_Animation = lAnimation;
		}
		if (m_Animation == null)
		{
			m_Animation = GetComponent<Animation>();
		}
		if (m_Animation == null || m_AnimationClips == null)
		{
			return;
		}

		for (int i = 0; i < m_AnimationClips.Length; i++)
		{
			AnimationClip lClip = m_AnimationClips[i];
			if (lClip != null && m_Animation[lClip.name] == null)
			{
				m_Animation.AddClip(lClip, lClip.name);
			}
		}
	}

	/// <summary>
	/// Plays the clip, stopping the others; a clip already playing carries on. lCrossFade blends
	/// from the current clip instead of cutting to it.
	/// </summary>
	public void PlayAnimation(string lName, bool lCrossFade)
	{
		PlayAnimation(lCrossFade ? ePLayType.CrossFade : ePLayType.Play, lName);
	}

	public void PlayAnimation(ePLayType lPlayType, string lName)
	{
		if (m_Animation == null)
		{
			return;
		}

		switch (lPlayType)
		{
		case ePLayType.Play:
			m_Animation.Play(lName);
			break;
		case ePLayType.CrossFade:
			m_Animation.CrossFade(lName);
			break;
		case ePLayType.Queued:
			m_Animation.PlayQueued(lName);
			break;
		}
	}

	/// <summary>
	/// Cuts to the clip from its start, even when it is already playing.
	/// </summary>
	public void PlayAnimationInstant(string lName)
	{
		if (m_Animation == null)
		{
			return;
		}

		m_Animation.Stop();
		m_Animation.Play(lName);
	}

	/// <summary>
	/// Plays the clip once the clips playing now have finished.
	/// </summary>
	public void PlayAnimationQueued(string lName)
	{
		PlayAnimation(ePLayType.Queued, lName);
	}

	public void Stop()
	{
		if (m_Animation != null)
		{
			m_Animation.Stop();
		}
	}

	public bool IsPlaying(string lName)
	{
		return m_Animation != null && m_Animation.IsPlaying(lName);
	}

	/// <summary>
	/// Whether a clip whose name starts with lName plays, e.g. "OnFoot_Jump" for
	/// "OnFoot_JumpAscending".
	/// </summary>
	public bool IsPlayingTypeOf(string lName)
	{
		if (m_Animation == null)
		{
			return false;
		}

		foreach (AnimationState lState in m_Animation)
		{
			if (lState.enabled && lState.name.StartsWith(lName))
			{
				return true;
			}
		}
		return false;
	}

	public AnimationState GetAnimationState(string lName)
	{
		return m_Animation != null ? m_Animation[lName] : null;
	}

	/// <summary>
	/// Seconds the clip takes to play once at its state's speed; 0 for a clip that isn't there.
	/// </summary>
	public float AnimationTime(string lName)
	{
		AnimationState lState = GetAnimationState(lName);
		if (lState == null || lState.speed == 0.0f)
		{
			return 0.0f;
		}
		return lState.length / Mathf.Abs(lState.speed);
	}
}
