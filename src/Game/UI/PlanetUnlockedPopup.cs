/*
 * A popup announcing an unlocked planet, showing its name plus its star and doodle bean counts.
 * InitialSetup fills the labels and stores an optional callback. The OK button runs that callback
 * after popping the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZenveVio.UI;
using LevelManagerNamespace;

namespace Game.UI
{
    public class PlanetUnlockedPopup : ZenveVio.UI.UIPanel
    {
        [SerializeField] private Text m_PlanetNameText;
        [SerializeField] private Text m_StarCountText;
        [SerializeField] private Text m_BeanCountText;

        private Action m_ButtonCallback;

        protected override void OnPushedToStack() { }

        protected override void OnPoppedFromStack() { }

        protected override void OnShow() { }

        protected override void OnHide() { }

        protected override void OnGainedFocus() { }

        protected override void OnLostFocus() { }


        public void InitialSetup(Planet lPlanet, Action lButtonCallback = null)
        {
            // The callback may be null; ButtonEvent_OkButton checks for null before calling it.
            m_ButtonCallback = lButtonCallback;

            SetPlanetNameText(lPlanet.PlanetName);
            // Counts are prefixed with "x", so a planet with 5 stars shows "x5".
            SetStarCountText("x" + lPlanet.StarsOnPlanet.ToString());
            SetBeanCountText("x" + lPlanet.DoodleBeansOnPlanet.ToString());
        }

        public void ButtonEvent_OkButton()
        {
            // The panel is popped before the callback runs, so any panel the callback pushes lands
            // on top of the remaining stack.
            ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Pop();
            
            if (m_ButtonCallback != null)
            {
                m_ButtonCallback();
            }
        }

        public void SetPlanetNameText(string lText)
        {
            m_PlanetNameText.text = lText;
        }

        public void SetStarCountText(string lText)
        {
            m_StarCountText.text = lText;
        }

        public void SetBeanCountText(string lText)
        {
            m_BeanCountText.text = lText;
        }
    }
}
