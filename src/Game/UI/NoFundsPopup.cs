/*
 * A popup with no setup of its own; its only action pops the top panel off the UIManager stack
 * when the player dismisses it.
 */
using ZenveVio.UI;
using UnityEngine;

namespace Game.UI
{
    public class NoFundsPopup : ZenveVio.UI.UIPanel
    {

        protected override void OnPushedToStack() { }
        protected override void OnPoppedFromStack() { }

        protected override void OnShow() { }

        protected override void OnHide() { }

        protected override void OnGainedFocus() { }

        protected override void OnLostFocus() { }

        public void ButtonEvent_HidePopup()
        {
            ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Pop();
        }
    }
}
