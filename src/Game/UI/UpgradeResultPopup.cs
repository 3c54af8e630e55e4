/*
 * Displays an upgrade outcome message and dismisses on OK. InitialSetup sets the text and keeps an
 * optional callback. When OK is pressed the panel pops itself and then invokes the callback, so
 * nothing runs if none was supplied.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZenveVio.UI;

namespace Game.UI
{
    /// <summary>
    /// Shows the result of an upgrade, with an optional callback run after OK.
    /// </summary>
    public class UpgradeResultPopup : ZenveVio.UI.UIPanel
    {
        [SerializeField] private Text m_PopupText;

        /// <summary>
        /// Set by InitialSetup. It stays null, and OK only pops, when no callback is passed.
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
        /// Pops before running the callback.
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
        /// Public, so callers may change the message later without replacing the callback.
        /// </summary>
        public void SetPopupText(string lText)
        {
            m_PopupText.text = lText;
        }
    }
}
