/*
 * Makes a set of sparkle sprites twinkle one at a time by cycling through wait, fade-in and
 * fade-out states. OnEnable cancels running tweens, hides every sparkle and waits a random start
 * time. Update counts the timer down and, at zero, moves to the next state, wrapping from fade-out
 * back to wait. Each fade-in picks a random sparkle and plays its alpha, rotation and scale
 * tweens; the fade-out reverses that sparkle's alpha.
 */
using UnityEngine;
using System.Collections.Generic;

public class RazzleDazzle : MonoBehaviour
{
	public List<UISprite> m_sparkles;
	private float _stateTimeRemain;
	public float m_StartMinTime = 2.0f;
	public float m_StartMaxTime = 5.0f;
	public float minTime = 2.0f;
	public float maxTime = 5.0f;

	private enum EState
	{
		kWait,
		kFadeIn,
		kFadeOut,
		Count
	};

	private EState _state;
	private UISprite _currentSparkle;

	public void OnStart()
	{
		ResetRazzleDazzle();
	}

	public void ResetRazzleDazzle()
	{
		for(int x = 0; x < m_sparkles.Count; x++)
		{
			m_sparkles[x].alpha = 0;
		}
	}

	public void OnEnable()
	{
		_stateTimeRemain = Random.Range(m_StartMinTime, m_StartMaxTime);
		_state = EState.kWait;
		for(int x = 0; x < m_sparkles.Count; x++)
		{
			UIUtil.DisableAllTweens(m_sparkles[x].gameObject);
			m_sparkles[x].alpha = 0;
		}
	}
	
	void Update()
	{
		_stateTimeRemain -= Time.fixedDeltaTime;
		if (_stateTimeRemain <= 0)
		{
			// Adding one steps through the enum in declaration order; Count only marks the end and
			// is swapped for kWait.
			EState nextState = _state + 1;
			if (nextState == EState.Count)
				nextState = EState.kWait;
			SetState(nextState);
		}
	}
	
	public void SetActiveTrueCallback()
	{
		SetActive(true);
	}
	
	public void SetActive(bool pActive)
	{
		TweenScale ts = GetComponent<TweenScale>();
		ts.ResetToBeginning();
		ts.enabled = pActive;
		
		// The parent button, if there is one, is disabled while the scale tween runs and
		// re-enabled when the tween stops.
		UIButton button = GetComponentInParent<UIButton>();
		if (button != null)
		{
			button.enabled = !pActive;
		}
	}
	
	private void SetState(EState eState)
	{
		switch (eState)
		{
			case EState.kWait:
			{
				_stateTimeRemain = Random.Range(minTime, maxTime);
				break;
			}
			case EState.kFadeIn:
			{
				_currentSparkle = m_sparkles[Random.Range(0, m_sparkles.Count)];
				
				TweenAlpha ta = _currentSparkle.GetComponent<TweenAlpha>();
				if (ta == null) 
				{
					Debug.LogError(string.Format("Missing alpha tween on object {0} in {1}", _currentSparkle.name, this.name));
				}
				else
				{
					ta.ResetToBeginning();
					ta.PlayForward();
				}

				TweenRotation tr = _currentSparkle.GetComponent<TweenRotation>();
				tr.ResetToBeginning();
				tr.PlayForward();
				
				TweenScale ts = _currentSparkle.GetComponent<TweenScale>();
				ts.ResetToBeginning();
				ts.PlayForward();
				
				// Fade-in lasts the rotation tween's duration minus the alpha tween's: a 1.5 s
				// rotation with a 0.5 s fade leaves 1.0 s before the fade-out begins.
				_stateTimeRemain = tr.duration - ta.duration;
				break;
			}
			case EState.kFadeOut:
			{
				TweenAlpha ta = _currentSparkle.GetComponent<TweenAlpha>();
				ta.PlayReverse();
				_stateTimeRemain = ta.duration;
				break;
			}
		};
		
		_state = eState;	
	}	
}
