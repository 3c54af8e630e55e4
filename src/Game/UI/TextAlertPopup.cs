/*
 * Shows a text message and closes on OK. The caller pushes the panel, then calls InitialSetup to
 * set the text and store an optional callback. The OK handler pops the stack and then runs that
 * callback if one was given.
 */
using ZenveVio.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    /// <summary>
    /// Simple message popup with one OK button and an optional callback.
    /// </summary>
    public class TextAlertPopup : ZenveVio.UI.UIPanel
    {
        [SerializeField] private Text m_PopupText;

        /// <summary>
        /// Overwritten by every InitialSetup, so only the latest callback runs.
        /// </summary>
        private Action m_ButtonCallback;

        protected override void OnPushedToStack() { }

        protected override void OnPoppedFromStack() { }

        protected override void OnShow() { }

        protected override void OnHide() { }

        protected override void OnGainedFocus() { }

        protected override void OnLostFocus() { }
        
        public void InitialSetup(string lPopupText, Action lButtonCallback = null)
        {
            m_ButtonCallback = lButtonCallback;

            SetPopupText(lPopupText);
        }

        /// <summary>
        /// Pops first, then runs the callback.
        /// </summary>
        public void ButtonEvent_OkButton()
        {
            ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Pop();
            
            if (m_ButtonCallback != null)
            {
                m_ButtonCallback();
            }
        }

        /// <summary>
        /// Public, so the message can change after setup without touching the callback.
        /// </summary>
        public void SetPopupText(string lText)
        {
            m_PopupText.text = lText;
        }
    }
}
