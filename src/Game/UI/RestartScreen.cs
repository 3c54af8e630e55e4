/*
 * Panel with no lifecycle work whose button forwards to GameController.InstantRestartPopup. It
 * never pushes or pops panels itself.
 */
using ZenveVio.UI;
using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// Screen whose only button requests the instant restart popup.
    /// </summary>
    public class RestartScreen : ZenveVio.UI.UIPanel
    {
        protected override void OnPushedToStack() { }
        protected override void OnPoppedFromStack() { }

        protected override void OnShow() { }

        protected override void OnHide() { }

        protected override void OnGainedFocus() { }

        protected override void OnLostFocus() { }

        /// <summary>
        /// Each press calls InstantRestartPopup again, and nothing here blocks repeated presses.
        /// </summary>
        public void ButtonEvent_Backer()
        {
            SingletonMonoBehaviour<GameController>.Instance.InstantRestartPopup();
        }
    }
}
