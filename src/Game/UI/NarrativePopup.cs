/*
 * Shows a message with an OK button that closes the panel and then runs an optional callback.
 */
using System;
using UnityEngine;
using ZenveVio.UI;
using UnityEngine.UI;

namespace Game.UI
{
    public class NarrativePopup : ZenveVio.UI.UIPanel
    {
        [SerializeField]
        private Text m_PopupText;

        private Action m_ButtonCallback;

        protected override void OnPushedToStack()
        {
        }

        protected override void OnPoppedFromStack() { }

        protected override void OnShow() { }

        protected override void OnHide() { }

        protected override void OnGainedFocus() { }

        protected override void OnLostFocus() { }

        /// <summary>
        /// lButtonCallback may be null, in which case OK only pops the panel.
        /// </summary>
        public void InitialSetup(string lPopupText, Action lButtonCallback = null)
        {
            m_ButtonCallback = lButtonCallback;

            SetPopupText(lPopupText);
        }

        public void ButtonEvent_OkButton()
        {
            // Popping before the callback means the callback runs with this panel already off the
            // stack.
            UIManager.Instance.Pop();
            if (m_ButtonCallback != null)
            {
                m_ButtonCallback();
            }
        }

        public void SetPopupText(string lText)
        {
            m_PopupText.text = lText;
        }
    }
}
