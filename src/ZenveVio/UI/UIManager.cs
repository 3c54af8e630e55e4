using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZenveVio.UI
{
    /// <summary>
    /// The stack of UI panels. The panels are children of the manager, inactive until pushed; the
    /// top panel has the focus. Also fades the screen to and from FadeColour.
    /// </summary>
    public class UIManager : SingletonMonoBehaviour<UIManager>
    {
        List<UIPanel> m_Stack = new List<UIPanel>();

        Coroutine m_Fade;

        public Color FadeColour { get; set; }

        /// <summary>
        /// 0 when the screen is clear, 1 when it is covered by FadeColour.
        /// </summary>
        public float FadeAmount { get; private set; }

        public UIPanel TopPanel
        {
            get
            {
                return m_Stack.Count > 0 ? m_Stack[m_Stack.Count - 1] : null;
            }
        }

        /// <summary>
        /// Shows the panel of type T on top of the stack and gives it the focus; null when the UI
        /// holds no such panel.
        /// </summary>
        public T Push<T>() where T : UIPanel
        {
            T lPanel = null;
            foreach (UIPanel lCandidate in GetComponentsInChildren<UIPanel>(true))
            {
                if (lCandidate is T)
                {
                    lPanel = (T)lCandidate;
                    break;
                }
            }

            if (lPanel == null)
            {
                Debug.LogError(string.Format("UIManager: no panel of type {0}", typeof(T).Name));
                return null;
            }

            UIPanel lPrevious = TopPanel;
            if (lPrevious != null)
            {
                lPrevious.Focus(false);
            }

            m_Stack.Add(lPanel);
            lPanel.Pushed();
            lPanel.Focus(true);

            return lPanel;
        }

        /// <summary>
        /// Removes the top panel and gives the focus to the one below.
        /// </summary>
        public void Pop()
        {
            UIPanel lTop = TopPanel;
            if (lTop == null)
            {
                return;
            }

            m_Stack.RemoveAt(m_Stack.Count - 1);
            lTop.Focus(false);
            lTop.Popped();

            if (TopPanel != null)
            {
                TopPanel.Focus(true);
            }
        }

        public void ClearStack()
        {
            while (m_Stack.Count > 0)
            {
                UIPanel lTop = TopPanel;
                m_Stack.RemoveAt(m_Stack.Count - 1);
                if (lTop != null)
                {
                    lTop.Focus(false);
                    lTop.Popped();
                }
            }
        }

        public void FadeIn(float lSeconds, Action lCallback = null)
        {
            Fade(1f, lSeconds, lCallback);
        }

        public void FadeOut(float lSeconds, Action lCallback = null)
        {
            Fade(0f, lSeconds, lCallback);
        }

        void Fade(float lTarget, float lSeconds, Action lCallback)
        {
            if (m_Fade != null)
            {
                StopCoroutine(m_Fade);
            }
            m_Fade = StartCoroutine(FadeRoutine(lTarget, lSeconds, lCallback));
        }

        /// <summary>
        /// Fades in real time, so a paused game still fades.
        /// </summary>
        IEnumerator FadeRoutine(float lTarget, float lSeconds, Action lCallback)
        {
            float lStart = FadeAmount;
            for (float lTime = 0f; lTime < lSeconds; lTime += Time.unscaledDeltaTime)
            {
                FadeAmount = Mathf.Lerp(lStart, lTarget, lTime / lSeconds);
                yield return null;
            }

            FadeAmount = lTarget;
            m_Fade = null;

            if (lCallback != null)
            {
                lCallback();
            }
        }
    }
}
