/*
 * A navigation HUD panel for the planet menu: it shows a planet name, a sector name, a star count
 * and the sector-unlock state, and it lets the planet menu disable its controls. InitialSetup and
 * InitialSetupFixedSector pass this panel to the PlanetMenuController singleton, which is where
 * Begin receives it. ButtonEvent_BackToShip reverses that: it pops the panel, ends the controller,
 * turns the ship camera back on and refreshes the ship HUD. SetSectorUnlockText decides which
 * unlock indicators are visible from the unlocked flag and the star shortfall.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class NavigationHUD : ZenveVio.UI.UIPanel
    {
        //Text
        [Header("~Text~")]
        [SerializeField] private Text m_PlanetName;
        [SerializeField] private Text m_SectorName;
        [SerializeField] private Text m_StarCount;
        [SerializeField] private GameObject m_SectorUnlockUI;
        [SerializeField] private GameObject m_SectorUnlockedPanel;
        [SerializeField] private GameObject m_SectorUnlockedTick;
        [SerializeField] private GameObject m_SectorUnlockReadyIcon;
        [SerializeField] private GameObject m_ShipButtonPromptIcon;
        [SerializeField] private GameObject m_UnlockAllLevelsButton;
        [SerializeField] private Text m_SectorUnlockText;
        [SerializeField] private GameObject m_DisabledControlsPanel;

        /// <summary>
        /// Reads activeSelf, so this reports the panel's own active flag even if a parent object is
        /// inactive.
        /// </summary>
        public bool IsDisabledControlsPanelActive => m_DisabledControlsPanel.activeSelf;

        protected override void OnPushedToStack()
        {
            // On every push the labels get fixed text, so the star label reads "12/345" until
            // something calls the setters.
            SetPlanetNameText("planet 4");
            SetSectorNameText("sector 12");
            SetStarCountText(12, 345);
        }
        protected override void OnPoppedFromStack() { }

        protected override void OnShow() { }

        protected override void OnHide() { }

        protected override void OnGainedFocus() { }

        protected override void OnLostFocus() { }

        public void InitialSetup(bool lShowSectorReveal)
        {
            // The flag is passed straight through to Begin; this panel only hands itself over.
            SingletonMonoBehaviour<PlanetMenu.PlanetMenuController>.Instance.Begin(this, lShowSectorReveal);
        }

        public void InitialSetupFixedSector(int lPlanetIndex, int lSectorIndex)
        {
            SingletonMonoBehaviour<PlanetMenu.PlanetMenuController>.Instance.Begin(this, lPlanetIndex, lSectorIndex);
        }

        public void ButtonEvent_BackToShip()
        {
            // Popping comes first, so the UI stack has already dropped this panel when the
            // controller's End runs.
            ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Pop();
            SingletonMonoBehaviour<PlanetMenu.PlanetMenuController>.Instance.End();
            
            //turn on ship camera during planet menu exit
            SingletonMonoBehaviour<ShipHubController>.Instance.ShipCamera.gameObject.SetActive(true);
            // The ship HUD is refreshed last, after the ship camera is back on.
            SingletonMonoBehaviour<GameController>.Instance.UpdateShipHUD();
        }

        public void SetPlanetNameText(string lPlanetName)
        {
            m_PlanetName.text = lPlanetName;
        }

        public void SetSectorNameText(string lSectorName)
        {
            m_SectorName.text = lSectorName;
        }

        public void SetStarCountText(int lStarsCollected, int lTotalStars)
        {
            // Writes collected over total, for example 7 and 20 give "7/20".
            m_StarCount.text = string.Format("{0}/{1}", lStarsCollected, lTotalStars);
        }

        public void SetSectorUnlockText(bool lSectorUnlocked, int lPlayersStars, int lSectorUnlockStars)
        {
            // Clamped at zero, so a player with more stars than required never gets a negative
            // count. For example, 25 stars against 30 gives 5, while 40 against 30 gives Max(0,
            // -10) = 0.
            int lStarsNeeded = Mathf.Max(0, lSectorUnlockStars - lPlayersStars);
            
            if (lSectorUnlocked)
            {
                // Only this reference is null-checked in this method; the other indicator objects
                // are used directly.
                if (m_SectorUnlockUI != null)
                {
                    m_SectorUnlockUI.SetActive(false);
                }
                
                m_SectorUnlockedPanel.SetActive(false);
                m_SectorUnlockedTick.SetActive(true);
                m_SectorUnlockReadyIcon.SetActive(false);
                m_ShipButtonPromptIcon.SetActive(false);
            }
            else
            {
                if (m_SectorUnlockUI != null)
                {
                    m_SectorUnlockUI.SetActive(true);
                }
                
                m_SectorUnlockedTick.SetActive(false);
                
                // A shortfall of zero means the sector can be unlocked now, so the ready icon and
                // the ship button prompt replace the stars-needed panel.
                if (lStarsNeeded == 0)
                {
                    m_SectorUnlockReadyIcon.SetActive(true);
                    m_ShipButtonPromptIcon.SetActive(true);
                    m_SectorUnlockedPanel.SetActive(false);
                }
                else
                {
                    m_SectorUnlockedPanel.SetActive(true);
                    m_SectorUnlockReadyIcon.SetActive(false);
                    m_ShipButtonPromptIcon.SetActive(false);
                }
            }
            
            // The count is written in every branch, including when the sector is already unlocked
            // and its panel is hidden.
            m_SectorUnlockText.text = lStarsNeeded.ToString();
        }

        public void DisableControls(bool lActivate)
        {
            // A missing panel is logged and ignored instead of throwing, so callers can use this
            // on a HUD that has no such panel.
            if (m_DisabledControlsPanel == null)
            {
                Debug.Log("[NavigationHUD] Could not find DisableControlsPanel");   
                return;
            }
            m_DisabledControlsPanel.SetActive(lActivate);
        }
    }
}
