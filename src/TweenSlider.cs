/*
 * A slider that eases to a value given to SetValue over tweenTime seconds, counting a timer down
 * in Update and lerping from the old value to the new one. A tweenTime of zero applies the value
 * at once, and disabling mid-tween snaps to the target.
 */
using System;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
[AddComponentMenu("Tween Slider")]
public class TweenSlider : UISlider
{
    private float               m_CurrentTime   = 0;
    private float               m_StartValue    = 0f;
    private float               m_EndValue      = 0f;

    [SerializeField]
    private bool                m_IgnoreTimeScale   = true;
    [SerializeField]
    private float               m_TweenTime         = 0.1f;

    public float                tweenTime           { get { return m_TweenTime; } set { m_TweenTime = value; } }

    public void SetValue(float lValue)
    {
        if (mValue != lValue)
        {
            if (m_TweenTime > 0f)
            {
                m_CurrentTime = m_TweenTime;
                m_StartValue = mValue;
                m_EndValue = lValue;
            }
            else
            {
                this.value = lValue;
            }
        }
    }

    void OnDisable()
    {
        if (m_CurrentTime > 0f)
        {
            m_CurrentTime = 0;
            this.value = m_EndValue;
        }
    }

    void Update()
    {
        if(m_CurrentTime > 0f)
        {
            m_CurrentTime -= m_IgnoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
            // Example: tweenTime 0.1 with 0.04 left gives a factor of 0.6. Once the timer drops
            // below zero the factor exceeds 1, and Lerp clamps it onto m_EndValue.
            value = Mathf.Lerp(m_StartValue, m_EndValue, 1f - m_CurrentTime / m_TweenTime);
        }
    }
}
