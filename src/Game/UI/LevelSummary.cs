/*
 * Plays the end-of-level summary. SetText stores the run's totals and presets each label, then
 * DisplayPopup starts a coroutine that reveals the counters one after another and counts each up
 * with a sound. The order is stars, coins, doodle beans, blue coins, resource 2, resource 1 and
 * resource 3, and any counter whose text is inactive is skipped. When the sequence finishes it
 * calls GameController.StartEndOfLevelScreen. SetText must run before DisplayPopup, since the
 * coroutine counts toward the stored values.
 */
using ZenveVio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class LevelSummary : ZenveVio.UI.UIPanel
    {
        [SerializeField]
        private GameObject m_LevelSummaryPopup;

        [SerializeField]
        private AudioSource m_CollectionSound;

        [Header("~Tweens~")]
        [SerializeField]
        private EasyTween m_DoodleBeans;
        [SerializeField]
        private EasyTween m_Coins;
        [SerializeField]
        private EasyTween m_BlueCoins;
        [SerializeField]
        private EasyTween m_Resource1;
        [SerializeField]
        private EasyTween m_Resource2;
        [SerializeField]
        private EasyTween m_Resource3;
        [SerializeField]
        private EasyTween m_Stars;

        [Header("~Text~")]
        [SerializeField]
        private Text m_DoodleBeansText;
        [SerializeField]
        private Text m_CoinsText;
        [SerializeField]
        private Text m_BlueCoinsText;
        [SerializeField]
        private Text m_Resource1Text;
        [SerializeField]
        private Text m_Resource2Text;
        [SerializeField]
        private Text m_Resource3Text;
        [SerializeField]
        private Text m_StarsText;

        private int m_OldStarsRaw;
        private int m_NewStarsRaw;

        /// <summary>
        /// Values stored by SetText and read by RunThroughTweens. The AlreadyCollected fields are
        /// where the bean and star count-ups start.
        /// </summary>
        private int m_DoodleBeansCollected;
        private int m_DoodleBeansAlreadyCollected;
        private int m_DoodleBeansInLevel;
        private int m_CoinsCollected;
        private int m_BlueCoinsCollected;
        private int m_Resource1Collected;
        private int m_Resource2Collected;
        private int m_Resource3Collected;
        private int m_StarsAlreadyCollected;
        private int m_StarsInLevel;
        private int m_StarsCollected;

        /// <summary>
        /// Resets all seven tweens each time the panel is pushed, before any reveal can run.
        /// </summary>
        protected override void OnPushedToStack()
        {
            m_DoodleBeans.ChangeSetState(false);
            m_DoodleBeans.SetStartValues();
            m_Coins.ChangeSetState(false);
            m_Coins.SetStartValues();
            m_BlueCoins.ChangeSetState(false);
            m_BlueCoins.SetStartValues();
            m_Resource1.ChangeSetState(false);
            m_Resource1.SetStartValues();
            m_Resource2.ChangeSetState(false);
            m_Resource2.SetStartValues();
            m_Resource3.ChangeSetState(false);
            m_Resource3.SetStartValues();
            m_Stars.ChangeSetState(false);
            m_Stars.SetStartValues();
        }

        protected override void OnPoppedFromStack() { }

        /// <summary>
        /// Hiding the popup on show lets the activeSelf check in DisplayPopup allow one run per
        /// showing.
        /// </summary>
        protected override void OnShow() 
        {
            m_LevelSummaryPopup.SetActive(false);
        }

        protected override void OnHide() { }

        protected override void OnGainedFocus() { }

        protected override void OnLostFocus() { }

        /// <summary>
        /// The coroutine activates m_LevelSummaryPopup as its first step. A second call, for
        /// example from the skip button while the sequence runs, therefore finds it active and does
        /// not start a second run.
        /// </summary>
        public void DisplayPopup()
        {
            if (!m_LevelSummaryPopup.activeSelf)
            {
                StartCoroutine(RunThroughTweens());
            }
        }

        /// <summary>
        /// Each section waits for its tween's animation duration, plays the collection sound, then
        /// counts up. The whole sequence therefore takes at least 0.5 seconds plus the durations of
        /// the shown tweens.
        /// </summary>
        private System.Collections.IEnumerator RunThroughTweens()
        {
            GameController.Instance.Result();
            m_LevelSummaryPopup.SetActive(true);

            yield return new WaitForSeconds(0.5f);
            int lDisplayNumber = 0;

            // IsActive is false for a disabled or hidden Text, so hiding a label removes its whole
            // section, sound included.
            if (m_StarsText.IsActive())
            {
                m_Stars.OpenCloseObjectAnimation();
                yield return new WaitForSeconds(m_Stars.GetAnimationDuration());

                m_CollectionSound.Play();

                // Counts up from the already-collected value, not from zero, at 0.1 s per step.
                // With 1 already collected, 3 collected and 5 in the level, it shows 2/5 and then
                // 3/5. If collected is not above the starting value, the loop never runs and the
                // text keeps what SetText wrote.
                lDisplayNumber = m_StarsAlreadyCollected;
                while (lDisplayNumber < m_StarsCollected)
                {
                    lDisplayNumber++;
                    m_StarsText.text = string.Format("{0}/{1}", lDisplayNumber, m_StarsInLevel);
                    yield return new WaitForSeconds(0.1f);
                }
            }

            if (m_CoinsText.IsActive())
            {
                m_Coins.OpenCloseObjectAnimation();
                yield return new WaitForSeconds(m_Coins.GetAnimationDuration());

                m_CollectionSound.Play();

                lDisplayNumber = 0;
                // Coins advance one per frame instead of one per 0.1 s, so 300 coins take 300
                // frames.
                while (lDisplayNumber < m_CoinsCollected)
                {
                    lDisplayNumber++;
                    m_CoinsText.text = lDisplayNumber.ToString();
                    yield return null;
                }
            }

            if (m_DoodleBeansText.IsActive())
            {
                m_DoodleBeans.OpenCloseObjectAnimation();
                yield return new WaitForSeconds(m_DoodleBeans.GetAnimationDuration());

                m_CollectionSound.Play();

                // Beans count up from the already-collected value, like the stars.
                lDisplayNumber = m_DoodleBeansAlreadyCollected;
                while (lDisplayNumber < m_DoodleBeansCollected)
                {
                    lDisplayNumber++;
                    m_DoodleBeansText.text = string.Format("{0}/{1}", lDisplayNumber, m_DoodleBeansInLevel);
                    yield return new WaitForSeconds(0.1f);
                }
            }

            if (m_BlueCoinsText.IsActive())
            {
                m_BlueCoins.OpenCloseObjectAnimation();
                yield return new WaitForSeconds(m_BlueCoins.GetAnimationDuration());

                m_CollectionSound.Play();

                lDisplayNumber = 0;
                // Blue coins and the three resources count from zero at 0.1 s per step, so a count
                // of 20 takes two seconds.
                while (lDisplayNumber < m_BlueCoinsCollected)
                {
                    lDisplayNumber++;
                    m_BlueCoinsText.text = lDisplayNumber.ToString();
                    yield return new WaitForSeconds(0.1f);
                }
            }

            if (m_Resource2Text.IsActive())
            {
                m_Resource2.OpenCloseObjectAnimation();
                yield return new WaitForSeconds(m_Resource2.GetAnimationDuration());

                m_CollectionSound.Play();

                lDisplayNumber = 0;
                while (lDisplayNumber < m_Resource2Collected)
                {
                    lDisplayNumber++;
                    m_Resource2Text.text = lDisplayNumber.ToString();
                    yield return new WaitForSeconds(0.1f);
                }
            }

            if (m_Resource1Text.IsActive())
            {
                m_Resource1.OpenCloseObjectAnimation();
                yield return new WaitForSeconds(m_Resource1.GetAnimationDuration());

                m_CollectionSound.Play();

                lDisplayNumber = 0;
                while (lDisplayNumber < m_Resource1Collected)
                {
                    lDisplayNumber++;
                    m_Resource1Text.text = lDisplayNumber.ToString();
                    yield return new WaitForSeconds(0.1f);
                }
            }

            if (m_Resource3Text.IsActive())
            {
                m_Resource3.OpenCloseObjectAnimation();
                yield return new WaitForSeconds(m_Resource3.GetAnimationDuration());

                m_CollectionSound.Play();

                lDisplayNumber = 0;
                while (lDisplayNumber < m_Resource3Collected)
                {
                    lDisplayNumber++;
                    m_Resource3Text.text = lDisplayNumber.ToString();
                    yield return new WaitForSeconds(0.1f);
                }
            }
            // Reached only after every shown section has finished counting.
            GameController.Instance.StartEndOfLevelScreen();
        }

        public void ButtonEvent_SkipToSummary()
        {
            DisplayPopup();
        }

        /// <summary>
        /// Stores all totals and writes each label's starting value. Stars and beans show
        /// already/total and the rest show 0, matching where each count-up begins.
        /// </summary>
        public void SetText(int lCoinsCollected, int lBlueCoinsCollected, int lBeansAlreadyCollected, int lBeansCollected, int lTotalBeans, 
            int lResource1Collected, int lResource2Collected, int lResource3Collected, int lStarsAlreadyCollected, int lStarsCollected, int lTotalStars)
        {
            m_CoinsCollected = lCoinsCollected;
            m_BlueCoinsCollected = lBlueCoinsCollected;
            
            m_DoodleBeansAlreadyCollected = lBeansAlreadyCollected;
            m_DoodleBeansCollected = lBeansCollected;
            m_DoodleBeansInLevel = lTotalBeans;
            
            m_Resource1Collected = lResource1Collected;
            m_Resource2Collected = lResource2Collected;
            m_Resource3Collected = lResource3Collected;
            
            m_StarsAlreadyCollected = lStarsAlreadyCollected;
            m_StarsInLevel = lTotalStars;
            m_StarsCollected = lStarsCollected;

            m_DoodleBeansText.text = string.Format("{0}/{1}", lBeansAlreadyCollected, lTotalBeans);
            m_CoinsText.text = "0";
            m_BlueCoinsText.text = "0";
            m_Resource1Text.text = "0";
            m_Resource2Text.text = "0";
            m_Resource3Text.text = "0";
            m_StarsText.text = string.Format("{0}/{1}", lStarsAlreadyCollected, lTotalStars);
        }
    }
}
