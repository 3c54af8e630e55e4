/*
 * Shows a popup with a line of text and an OK button. InitialSetup stores an optional callback and
 * sets the text, and the OK handler pops the UI stack and then runs that callback if one was
 * given.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenveVio.UI;
using System;

//this class should definitly not be marked as a 'UIPanel', but our UI system sucks
//so it's somewhat fine
namespace Game.UI
{
    public class BetaPopup : ZenveVio.UI.UIPanel
    {
        [SerializeField] Text                               m_PopupText                     = null;

        Action                                              m_ButtonCallback;

        /// <summary>
        /// All six panel hooks are empty and sealed, so this panel does nothing on stack or focus
        /// changes and subclasses cannot add behaviour there.
        /// </summary>
        protected sealed override void OnPushedToStack() { }
        protected sealed override void OnPoppedFromStack() { }
        protected sealed override void OnShow() { }
        protected sealed override void OnHide() { }
        protected sealed override void OnGainedFocus() { }
        protected sealed override void OnLostFocus() { }

        public void InitialSetup(string lPopupText, Action lButtonCallback = null)
        {
            m_ButtonCallback = lButtonCallback;

            SetPopupText(lPopupText);
        }

        public void ButtonEvent_OkButton()
        {
            UIManager.Instance.Pop();

            if (m_ButtonCallback != null)
            {
                m_ButtonCallback();
            }
        }

        public void SetPopupText(string lText)
        {
            m_PopupText.text                                            = lText;
        }
    }
}
