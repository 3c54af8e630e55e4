/*
 * Shows the player's coin, blue coin and star counts after a loss and offers ways to go on.
 * Callers enable the free, paid or pause continue button, and each button hands off to
 * GameController, PlayerController or UIManager.
 */
using ZenveVio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class LostRewardsPopup : ZenveVio.UI.UIPanel
    {
        [Header("~Text~")]
        [SerializeField]
        private Text m_PlayersCoins;
        [SerializeField]
        private Text m_PlayersBlueCoins;
        [SerializeField]
        private Text m_StarsText;
        [SerializeField]
        private Text m_ContinueCostText;
        [SerializeField]
        private Transform m_CostSpriteParent;

        [Header("~Continue Buttons~")]
        [SerializeField]
        private GameObject m_CoinContinue;
        [SerializeField]
        private GameObject m_FreeContinue;
        [SerializeField]
        private GameObject m_PauseContinue;

        /// <summary>
        /// All three continue buttons start hidden on each push; only the Activate methods called
        /// afterwards make one visible.
        /// </summary>
        protected override void OnPushedToStack()
        {
            m_FreeContinue.SetActive(false);
            m_CoinContinue.SetActive(false);
            m_PauseContinue.SetActive(false);
        }

        protected override void OnPoppedFromStack() { }

        protected override void OnShow() { }

        protected override void OnHide() { }

        protected override void OnGainedFocus() { }

        protected override void OnLostFocus() { }

        public void ActivateFreeContinue()
        {
            m_FreeContinue.SetActive(true);
        }

        /// <summary>
        /// Instantiates the cost icon under m_CostSpriteParent and resets its local transform, so
        /// it sits at the parent's origin with no rotation and unit scale. It then shows the coin
        /// continue button with the cost.
        /// </summary>
        public void ActivatePaidContinue(int lCost, GameObject lCostSpritePrefab)
        {
            GameObject lCostSprite = Instantiate(lCostSpritePrefab, m_CostSpriteParent);
            lCostSprite.transform.localPosition = Vector3.zero;
            lCostSprite.transform.localEulerAngles = Vector3.zero;
            lCostSprite.transform.localScale = Vector3.one;

            m_CoinContinue.SetActive(true);
            m_ContinueCostText.text = lCost.ToString();
        }

        public void ActivatePauseContinue()
        {
            m_PauseContinue.SetActive(true);
        }

        public void ButtonEvent_CoinContinue()
        {
            GameController.Instance.SaveMeWithCoins();
        }

        public void ButtonEvent_FreeContinue()
        {
            GameController.Instance.FreeContinue();
        }

        /// <summary>
        /// Pops this panel and sets Time.timeScale back to 1, so game time runs at normal speed
        /// again.
        /// </summary>
        public void ButtonEvent_PauseContinue()
        {
            UIManager.Instance.Pop();
            Time.timeScale = 1.0f;
        }

        public void ButtonEvent_EndLevel()
        {
            PlayerController.Instance.EndGame(false);
        }

        /// <summary>
        /// Coins and blue coins come from the User settings Currency_Coins and Currency_Gems, read
        /// through one reused local; the star count comes from the argument.
        /// </summary>
        public void SetText(int lStarsCollected)
        {
            int lCoins;
            User.Instance.GetSetting("Currency_Coins", out lCoins);
            m_PlayersCoins.text = lCoins.ToString();
            User.Instance.GetSetting("Currency_Gems", out lCoins);
            m_PlayersBlueCoins.text = lCoins.ToString();
            m_StarsText.text = lStarsCollected.ToString();
        }

        /// <summary>
        /// Overwrites the coin value that SetText read from settings.
        /// </summary>
        public void SetCoinsText(int lCoinsCollected)
        {
            m_PlayersCoins.text = lCoinsCollected.ToString();
        }

        public void SetBlueCoinsText(int lBlueCoinsCollected)
        {
            m_PlayersBlueCoins.text = lBlueCoinsCollected.ToString();
        }
    }
}
