/*
 * Keeps a HUD item fully visible for two seconds after Init, then fades its CanvasGroup to
 * transparent over half a second and deactivates the object.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class HUDCollectedItem : MonoBehaviour
{
	private const float m_TIME_UNTIL_FADE = 2f;
	private const float m_FADE_DURATION = 0.5f;

	private float m_TimeRemaining;
	private bool m_IsFading;
	private float m_ElapsedFadeTime;

	public void Init()
	{
		m_TimeRemaining = m_TIME_UNTIL_FADE;
		m_ElapsedFadeTime = 0;
		m_IsFading = false;

		GetComponent<CanvasGroup>().alpha = 1;

		gameObject.SetActive(true);
	}

	void Update()
	{
		if (m_TimeRemaining <= 0)
		{
			// The first frame past the hold only switches to fading, and alpha starts dropping on
			// the next frame.
			if (!m_IsFading)
			{
				m_IsFading = true;
				m_ElapsedFadeTime = 0;
			}
			else
			{
				if (m_ElapsedFadeTime < m_FADE_DURATION)
				{
					float lT = m_ElapsedFadeTime / m_FADE_DURATION;
					GetComponent<CanvasGroup>().alpha = 1f - lT;
					m_ElapsedFadeTime += Time.deltaTime;
				}
				else
				{
					gameObject.SetActive(false);
				}
			}
		}
		else
		{
			m_TimeRemaining -= Time.deltaTime;
		}
	}
}
