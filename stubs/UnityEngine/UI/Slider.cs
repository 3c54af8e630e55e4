// Stand-in for the Unity engine's UnityEngine.UI.Slider (engine not shipped): a clamped value that reports its changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private float m_Value;

        [SerializeField]
        private SliderEvent m_OnValueChanged = new SliderEvent();

        /// <summary>
        /// Kept within Unity's default range 0..1 (the files never change minValue/maxValue).
        /// Setting a different value runs the onValueChanged listeners with it.
        /// </summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                float lValue = Mathf.Clamp01(value);
                if (m_Value == lValue)
                {
                    return;
                }
                m_Value = lValue;
                m_OnValueChanged.Invoke(lValue);
            }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
        }
    }
}
