/*
 * Offers one of three end-of-run choices. OnPushedToStack hides every option and both coin rows,
 * so the caller calls one Setup method after the push to reveal a button. Each Setup also sets the
 * two flags that ButtonEvent_EndLevel reads. The restart and continue buttons only forward to
 * GameController, while EndLevel either ends the run or first asks for the lost-rewards popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    /// <summary>
    /// End-of-run offer panel set up as restart, coin continue or free continue; all options start
    /// hidden.
    /// </summary>
    public class RestartPopup : ZenveVio.UI.UIPanel
    {
        [SerializeField] private Text m_CoinsCollected;
        [SerializeField] private Text m_BlueCoinsCollected;
        [SerializeField] private GameObject m_RestartObject;
        [SerializeField] private GameObject m_FreeContinueObject;
        [SerializeField] private GameObject m_CoinContinueObject;
        [SerializeField] private Transform m_CostSpriteParent;
        [SerializeField] private Text m_CoinCostText;

        /// <summary>
        /// True only after SetupRestartButton, and cleared by both continue setups. Neither flag is
        /// reset on push, so a reused panel keeps the last offer's flags until a Setup call.
        /// </summary>
        private bool m_IsRestart;
        /// <summary>
        /// True only after SetupCoinContinueButton, and passed as the paid argument of
        /// ShowLostRewardsPopup.
        /// </summary>
        private bool m_IsPaidForContinue;

        protected override void OnPushedToStack()
        {
            // Placeholder counts; the coin rows stay hidden unless a coin continue is offered.
            SetCoinsText(99);
            SetBlueCoinsText(66);

            m_RestartObject.SetActive(false);
            m_FreeContinueObject.SetActive(false);
            m_CoinContinueObject.SetActive(false);

            // The parents of the coin labels are toggled, so each whole row hides, not just its
            // text.
            m_CoinsCollected.transform.parent.gameObject.SetActive(false);
            m_BlueCoinsCollected.transform.parent.gameObject.SetActive(false);
        }

        protected override void OnPoppedFromStack() { }

        protected override void OnShow() { }

        protected override void OnHide() { }

        protected override void OnGainedFocus() { }

        protected override void OnLostFocus() { }

        public void SetupRestartButton()
        {
            m_RestartObject.SetActive(true);
            m_IsRestart = true;
        }

        /// <summary>
        /// Each call instantiates another cost sprite under the parent, so it should be called once
        /// per push.
        /// </summary>
        public void SetupCoinContinueButton(int lCost, GameObject lCostSpritePrefab)
        {
            // The copy is parented under the cost sprite parent and reset to local origin, zero
            // rotation and unit scale so prefab offsets do not shift it.
            GameObject lCostSprite = Instantiate(lCostSpritePrefab, m_CostSpriteParent);
            lCostSprite.transform.localPosition = Vector3.zero;
            lCostSprite.transform.localEulerAngles = Vector3.zero;
            lCostSprite.transform.localScale = Vector3.one;

            m_CoinCostText.text = lCost.ToString();
            m_CoinContinueObject.SetActive(true);
            // Only a coin continue shows the coin rows. They keep the values set on push unless
            // SetCoinsText or SetBlueCoinsText is called.
            m_CoinsCollected.transform.parent.gameObject.SetActive(true);
            m_BlueCoinsCollected.transform.parent.gameObject.SetActive(true);
            m_IsPaidForContinue = true;
            m_IsRestart = false;
        }

        public void SetupFreeContinueButton()
        {
            m_FreeContinueObject.SetActive(true);
            m_IsPaidForContinue = false;
            m_IsRestart = false;
        }

        /// <summary>
        /// These three handlers only forward to GameController and do not pop this panel.
        /// </summary>
        public void ButtonEvent_Restart()
        {
            SingletonMonoBehaviour<GameController>.Instance.RestartButton();
        }

        public void ButtonEvent_CoinContinue()
        {
            SingletonMonoBehaviour<GameController>.Instance.SaveMeWithCoins();
        }

        public void ButtonEvent_FreeContinue()
        {
            SingletonMonoBehaviour<GameController>.Instance.FreeContinue();
        }
        /// <summary>
        /// A restart offer ends the run at once; both continue offers first try the lost-rewards
        /// popup, passing whether the continue was paid.
        /// </summary>
        public void ButtonEvent_EndLevel()
        {
            // The flags pick the branch. A restart ends the run at once, and a coin continue
            // passes true. A free continue, or no setup at all, reaches the last branch and passes
            // false.
            if(m_IsRestart)
            {
                //go back to the ship
                SingletonMonoBehaviour<PlayerController>.Instance.EndGame(false);
            }
            else if (m_IsPaidForContinue)
            {
                bool lShowPopup = SingletonMonoBehaviour<GameController>.Instance.ShowLostRewardsPopup(false, m_IsPaidForContinue);

                // ShowLostRewardsPopup returns whether it took over, and on false the run ends
                // here.
                if (!lShowPopup)
                {
                    SingletonMonoBehaviour<PlayerController>.Instance.EndGame(false);
                }
            }
            else
            {
                bool lShowPopup = SingletonMonoBehaviour<GameController>.Instance.ShowLostRewardsPopup(false, m_IsPaidForContinue);

                if (!lShowPopup)
                {
                    SingletonMonoBehaviour<PlayerController>.Instance.EndGame(false);
                }
            }
        }

        public void SetCoinsText(int lCoinsCollected)
        {
            m_CoinsCollected.text = lCoinsCollected.ToString();
        }

        public void SetBlueCoinsText(int lBlueCoinsCollected)
        {
            m_BlueCoinsCollected.text = lBlueCoinsCollected.ToString();
        }
    }
}
