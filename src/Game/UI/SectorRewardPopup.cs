/*
 * Fills a completion panel from a Sector and closes it on OK. InitialSetup stores the callback,
 * picks the localised header by the sector's IsLast flag, and builds the reward line from reward
 * item zero alone. The OK handler pops the stack first and then runs the stored callback.
 */
using ZenveVio;
using ZenveVio.UI;
using LevelManagerNamespace;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    /// <summary>
    /// Shown when a sector is finished; the last sector gets the world-complete header.
    /// </summary>
    public class SectorRewardPopup : ZenveVio.UI.UIPanel
    {
        //Texts
        [SerializeField] private Text m_HeaderText;
        [SerializeField] private Text m_RewardText;

        /// <summary>
        /// Replaced on each InitialSetup, and a null value makes OK only pop.
        /// </summary>
        private Action m_ButtonCallback;

        protected override void OnPushedToStack() { }

        protected override void OnPoppedFromStack() { }

        protected override void OnShow() { }

        protected override void OnHide() { }

        protected override void OnGainedFocus() { }

        protected override void OnLostFocus() { }

        public void InitialSetup(Sector lSector, Action lButtonCallback = null)
        {
            m_ButtonCallback = lButtonCallback;
            if (lSector.IsLast)
            {
                SetHeaderText(ZenveVio.Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.WorldComplete));
            }
            else
            {
                SetHeaderText(ZenveVio.Singleton<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.SectorComplete));
            }

            // Only reward item 0 is shown. A positive amount is prefixed with "+", e.g. 50 gives
            // "+50 Coins"; zero or less leaves just a space and the name.
            string lSectorRewardString = lSector.GetSectorRewardItem(0).GetRewardAmount > 0 ? "+"+lSector.GetSectorRewardItem(0).GetRewardAmount.ToString() : string.Empty;
            lSectorRewardString += " " + lSector.GetSectorRewardItem(0).GetName;

            SetRewardText(lSectorRewardString);
        }

        public void ButtonEvent_OkButton()
        {
            // Because the pop comes first, a callback that pushes another panel places it on a
            // stack this popup has already left.
            ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Pop();
            if (m_ButtonCallback != null)
            {
                m_ButtonCallback();
            }
        }
        /// <summary>
        /// Both setters need their serialized Text references assigned. They are private, so the
        /// texts change only through InitialSetup.
        /// </summary>
        private void SetHeaderText(string lText)
        {
            m_HeaderText.text = lText;
        }

        private void SetRewardText(string lText)
        {
            m_RewardText.text = lText;
        }
    }
}
