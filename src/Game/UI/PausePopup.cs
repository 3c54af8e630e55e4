/*
 * A pause popup that freezes game time and switches the audio mixer to a "Paused" snapshot while
 * it is on the UI stack, then switches back to "Main" when popped. A static IsDisplayed flag lets
 * other code ask whether a pause popup is showing. Its buttons resume play, restart from a
 * checkpoint, open settings or leave for the ship.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Game.UI
{
    public class PausePopup : ZenveVio.UI.UIPanel
    {
        [SerializeField] private AudioMixer m_Mixer;
        [SerializeField] private Text m_DoodleBeanCountText;

        /// <summary>
        /// Holds the time scale in effect when the popup was pushed, so Continue can restore it
        /// instead of assuming 1.
        /// </summary>
        private float m_PreviousTimeScale;

        /// <summary>
        /// Static, so it is shared by every PausePopup instance, not per panel.
        /// </summary>
        public static bool IsDisplayed { get; private set; }

        protected override void OnPushedToStack()
        {
            m_PreviousTimeScale = Time.timeScale;
            // The old scale must be saved before this assignment, or Continue would restore 0 and
            // leave the game frozen.
            Time.timeScale = 0;

            if (m_Mixer) {
                AudioMixerSnapshot lSnapshot = m_Mixer.FindSnapshot("Paused");
                if (lSnapshot) {
                    // A transition time of zero switches the mix immediately.
                    lSnapshot.TransitionTo(0.0f);
                }
            }

            IsDisplayed = true;
        }

        /// <summary>
        /// Time scale is restored in ButtonEvent_Continue, not here; this only clears the flag and
        /// resets the mixer.
        /// </summary>
        protected override void OnPoppedFromStack()
        {
            IsDisplayed = false;

            if (m_Mixer) {
                AudioMixerSnapshot lSnapshot = m_Mixer.FindSnapshot("Main");
                if (lSnapshot) {
                    lSnapshot.TransitionTo(0.0f);
                }
            }
        }

        protected override void OnShow()
        {
            SetDoodleBeanText();
        }

        protected override void OnHide() { }

        protected override void OnGainedFocus() { }

        protected override void OnLostFocus() { }

        public void ButtonEvent_BackToShip()
        {
            bool lShowPopup = SingletonMonoBehaviour<GameController>.Instance.ShowLostRewardsPopup(true, false);
            
            // When GameController reports no lost-rewards popup, the game ends at once; otherwise
            // leaving is left to that popup.
            if (!lShowPopup)
            {
                SingletonMonoBehaviour<PlayerController>.Instance.EndGame(false);
            }
        }

        public void ButtonEvent_RestartLevel()
        {
            SingletonMonoBehaviour<GameController>.Instance.RestartFromAfterCheckpoint();
        }

        public void ButtonEvent_Continue()
        {
            // Time is restored before the pop, so OnPoppedFromStack then runs with the game
            // already unpaused.
            Time.timeScale = m_PreviousTimeScale;
            ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Pop();
        }

        public void ButtonEvent_Settings()
        {
            ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Push<SettingsPopup>();
        }
        
        private void SetDoodleBeanText()
        {
            if (m_DoodleBeanCountText == null)
            {
                return;
            }

            if (SingletonMonoBehaviour<GeneratedTrackManager>.Instance.CurrentLevelField != null)
            {
                // Shows the persistent bean count over the level's total, for example 3 collected
                // in a level holding 10 gives "3/10".
                m_DoodleBeanCountText.text = SingletonMonoBehaviour<GameController>.Instance.DoodleBeansPeristentCount
                    + "/"
                    + SingletonMonoBehaviour<GeneratedTrackManager>.Instance.CurrentLevelField.Meta.DoodleBeanInLevel;
            }
            else
            {
                // With no current level field, the total falls back to the literal "XX", for
                // example "3/XX".
                m_DoodleBeanCountText.text = SingletonMonoBehaviour<GameController>.Instance.DoodleBeansPeristentCount
                    + "/" + "XX";
            }
        }
    }
}
