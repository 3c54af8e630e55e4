/*
 * Shows the pre-level popup for one level. Initialize fills in the level name, the capped bean and
 * star counters (hidden for boss levels) and the current character, and the swap buttons step
 * through characters via CharacterManager. Four boost buttons mirror BoostManager state and are
 * refreshed when the panel is pushed or regains focus. Pressing an unlocked, inactive boost pushes
 * a BoostActivationPopup, and pressing an active one switches it off. The play buttons hand the
 * stored LevelField to GeneratedTrackManager, fade to white and start the game in the fade
 * callback, so Initialize must run before either play button is pressed.
 */
using ZenveVio.UI;
using UnityEngine;
using UnityEngine.UI;
using LevelManagerNamespace;

namespace Game.UI
{
    public class LevelSelectedPopup : ZenveVio.UI.UIPanel
    {
        /// <summary>
        /// Level chosen in Initialize and read by both play buttons, so it is null until Initialize
        /// has run.
        /// </summary>
        private LevelField m_LevelField;

        [SerializeField]
        private Text m_LevelName;
        [SerializeField]
        private Text m_DoodleBeanCountText;
        [SerializeField]
        private Text m_StarsCountText;

        [SerializeField]
        private GameObject m_CharacterImageGO;
        [SerializeField]
        private Text m_CharacterNameText;

        /// <summary>
        /// Each boost below has a button Image plus active and inactive sprites, which its Setup
        /// and ButtonEvent methods swap between.
        /// </summary>
        [Header("Coin Multiplier")]
        [SerializeField]
        private Image m_CoinMultiplierButton;
        [SerializeField]
        private Sprite m_CoinMultiplierActive;
        [SerializeField]
        private Sprite m_CoinMultiplierInactive;

        [Header("Checkpoint Flag")]
        [SerializeField]
        private Image m_CheckpointFlagButton;
        [SerializeField]
        private Sprite m_CheckpointFlagActive;
        [SerializeField]
        private Sprite m_CheckpointFlagInactive;

        [Header("Shield")]
        [SerializeField]
        private Image m_ShieldButton;
        [SerializeField]
        private Sprite m_ShieldActive;
        [SerializeField]
        private Sprite m_ShieldInactive;

        [Header("Coin Magnet")]
        [SerializeField]
        private Image m_CoinMagnetButton;
        [SerializeField]
        private Sprite m_CoinMagnetActive;
        [SerializeField]
        private Sprite m_CoinMagnetInactive;

        /// <summary>
        /// Refreshes all four boost buttons from BoostManager each time the panel is pushed.
        /// </summary>
        protected override void OnPushedToStack()
        {
            SetupCoinMultiplierButton();
            SetupCheckpointFlagButton();
            SetupShieldButton();
            SetupCoinMagnetButton();
        }

        protected override void OnPoppedFromStack() { }

        protected override void OnShow() { }

        protected override void OnHide() { }

        /// <summary>
        /// Refreshing again here lets the buttons pick up boost state changed while another panel
        /// had focus, such as a BoostActivationPopup pushed by a boost handler.
        /// </summary>
        protected override void OnGainedFocus()
        {
            SetupCoinMultiplierButton();
            SetupCheckpointFlagButton();
            SetupShieldButton();
            SetupCoinMagnetButton();
        }

        protected override void OnLostFocus() { }

        /// <summary>
        /// Fills every label from the given level and from CharacterManager's current character;
        /// boss levels hide the parent objects of both counters instead of filling them.
        /// </summary>
        public void Initialize(LevelField lLevelData)
        {
            m_LevelField = lLevelData;

            m_LevelName.text = m_LevelField.Meta.LocalisedName;

            // Collected counts above the level total are capped for display: 7 beans collected in
            // a level with 5 shows 5/5, while 3 collected shows 3/5.
            if (m_LevelField.Meta.LevelType != LevelType.Boss)
            {
                // Re-activating the parent is needed because an earlier Initialize for a boss
                // level may have hidden it.
                m_DoodleBeanCountText.transform.parent.gameObject.SetActive(true);
                if (m_LevelField.PersistentData.DoodleBeansCollectedCount > m_LevelField.Meta.DoodleBeanInLevel)
                {
                    m_DoodleBeanCountText.text = string.Format("{0}/{1}", m_LevelField.Meta.DoodleBeanInLevel, m_LevelField.Meta.DoodleBeanInLevel);
                }
                else
                {
                    m_DoodleBeanCountText.text = string.Format("{0}/{1}", m_LevelField.PersistentData.DoodleBeansCollectedCount, m_LevelField.Meta.DoodleBeanInLevel);
                }
            }
            else
            {
                m_DoodleBeanCountText.transform.parent.gameObject.SetActive(false);
            }

            // Stars follow the same boss rule and the same cap as the beans above.
            if (m_LevelField.Meta.LevelType != LevelType.Boss)
            {
                m_StarsCountText.transform.parent.gameObject.SetActive(true);
                if (m_LevelField.PersistentData.StarsCollectedCount > m_LevelField.Meta.StarsInLevel)
                {
                    m_StarsCountText.text = string.Format("{0}/{1}", m_LevelField.Meta.StarsInLevel, m_LevelField.Meta.StarsInLevel);
                }
                else
                {
                    m_StarsCountText.text = string.Format("{0}/{1}", m_LevelField.PersistentData.StarsCollectedCount, m_LevelField.Meta.StarsInLevel);
                }
            }
            else
            {
                m_StarsCountText.transform.parent.gameObject.SetActive(false);
            }

            int lCharacterIndex = CharacterManager.Instance.GetCharacterIndex;
            // The icon is set on the Image component found on m_CharacterImageGO at call time.
            m_CharacterImageGO.GetComponent<Image>().sprite = CharacterManager.Instance.GetCurrentCharacter.GetCharacterIcon;
            m_CharacterNameText.text = CharacterManager.Instance.GetCurrentCharacter.DisplayName;
        }

        /// <summary>
        /// Sets the level scene, fades to white over 1 second, and in the fade callback starts the
        /// game and logs one-time metrics steps.
        /// </summary>
        public void ButtonEvent_Play()
        {
            GeneratedTrackManager.Instance.SetLevelScene(m_LevelField);
            UIManager.Instance.FadeColour = Color.white;
            UIManager.Instance.FadeIn(1.0f, () =>
            {
                global::UI.Instance.PlayGame(false, true);
                bool lHasStartedLevel_01;
                // Each flag is read from User settings and written once with SetSettingCloud, so
                // each of the two events is logged at most once while the flag stays set.
                User.Instance.GetSetting("EarlyAccess01_Level1Started", out lHasStartedLevel_01);

                if (!lHasStartedLevel_01)
                {
                    string lLogSource = "Early Access_01";
                    var lParameters = new System.Collections.Generic.Dictionary<string, string>();
                    lParameters.Add("Step_", "8: Level 1 Started");
                    ValvadorMetrics.LogEventWithParameters(lLogSource, lParameters);

                    User.Instance.SetSettingCloud("EarlyAccess01_Level1Started", true);
                }

                bool lHasStartedLevel_02;
                User.Instance.GetSetting("EarlyAccess01_Level2Started", out lHasStartedLevel_02);
                // Uses the level-1 value read before that flag was written. The first press reads
                // false/false and logs only step 8. The next press reads true/false and logs step
                // 22. After that both flags are true and nothing is logged.
                if (lHasStartedLevel_01 && !lHasStartedLevel_02)
                {
                    string lLogSource = "Early Access_01";
                    var lParameters = new System.Collections.Generic.Dictionary<string, string>();
                    lParameters.Add("Step_", "22: Level 2 Started");
                    ValvadorMetrics.LogEventWithParameters(lLogSource, lParameters);

                    User.Instance.SetSettingCloud("EarlyAccess01_Level2Started", true);
                }
            });
        }

        /// <summary>
        /// Same scene setup and fade as ButtonEvent_Play, but it calls PlayGame with different
        /// arguments and logs nothing.
        /// </summary>
        public void ButtonEvent_PlayNight()
        {
            GeneratedTrackManager.Instance.SetLevelScene(m_LevelField);
            UIManager.Instance.FadeColour = Color.white;
            UIManager.Instance.FadeIn(1.0f, () =>
            {
                global::UI.Instance.PlayGame(false, false);
            });
        }

        /// <summary>
        /// Switches all four boosts off before popping, so no boost chosen in this popup stays
        /// active after it is closed.
        /// </summary>
        public void ButtonEvent_HidePopup()
        {
            BoostManager.Instance.ToggleBoost(BoostManager.Instance.CheckpointFlag, false);
            BoostManager.Instance.ToggleBoost(BoostManager.Instance.CoinMagnet, false);
            BoostManager.Instance.ToggleBoost(BoostManager.Instance.CoinMultiplier, false);
            BoostManager.Instance.ToggleBoost(BoostManager.Instance.Shield, false);
            UIManager.Instance.Pop();

        }

        /// <summary>
        /// lForward picks NextCharacter or PreviousCharacter. The labels update only when that call
        /// returns true; otherwise they keep showing the previous character.
        /// </summary>
        public void ButtonEvent_SwapCharacter(bool lForward)
        {
            if (lForward)
            {
                if (CharacterManager.Instance.NextCharacter() == true)
                {
                    m_CharacterImageGO.GetComponent<Image>().sprite = CharacterManager.Instance.GetCurrentCharacter.GetCharacterIcon;
                    m_CharacterNameText.text = CharacterManager.Instance.GetCurrentCharacter.DisplayName;
                }
            }
            else
            {
                if (CharacterManager.Instance.PreviousCharacter() == true)
                {
                    m_CharacterImageGO.GetComponent<Image>().sprite = CharacterManager.Instance.GetCurrentCharacter.GetCharacterIcon;
                    m_CharacterNameText.text = CharacterManager.Instance.GetCurrentCharacter.DisplayName;
                }
            }
        }

        /// <summary>
        /// A locked boost gets a non-interactable button and keeps whatever sprite it had. An
        /// unlocked one becomes interactable with the sprite matching BoostActive. The other three
        /// Setup methods follow the same pattern.
        /// </summary>
        public void SetupCoinMultiplierButton()
        {
            if (!BoostManager.Instance.CoinMultiplier.IsLocked())
            {
                m_CoinMultiplierButton.GetComponent<Button>().interactable = true;
                if (!BoostManager.Instance.CoinMultiplier.BoostActive)
                {
                    m_CoinMultiplierButton.sprite = m_CoinMultiplierInactive;
                }
                else
                {
                    m_CoinMultiplierButton.sprite = m_CoinMultiplierActive;
                }
            }
            else
            {
                m_CoinMultiplierButton.GetComponent<Button>().interactable = false;
            }
        }

        public void SetupCheckpointFlagButton()
        {
            if (!BoostManager.Instance.CheckpointFlag.IsLocked())
            {
                m_CheckpointFlagButton.GetComponent<Button>().interactable = true;
                if (!BoostManager.Instance.CheckpointFlag.BoostActive)
                {
                    m_CheckpointFlagButton.sprite = m_CheckpointFlagInactive;
                }
                else
                {
                    m_CheckpointFlagButton.sprite = m_CheckpointFlagActive;
                }
            }
            else
            {
                m_CheckpointFlagButton.GetComponent<Button>().interactable = false;
            }
        }

        public void SetupShieldButton()
        {
            if (!BoostManager.Instance.Shield.IsLocked())
            {
                m_ShieldButton.GetComponent<Button>().interactable = true;
                if (!BoostManager.Instance.Shield.BoostActive)
                {
                    m_ShieldButton.sprite = m_ShieldInactive;
                }
                else
                {
                    m_ShieldButton.sprite = m_ShieldActive;
                }
            }
            else
            {
                m_ShieldButton.GetComponent<Button>().interactable = false;
            }
        }

        public void SetupCoinMagnetButton()
        {
            if (!BoostManager.Instance.CoinMagnet.IsLocked())
            {
                m_CoinMagnetButton.GetComponent<Button>().interactable = true;
                if (!BoostManager.Instance.CoinMagnet.BoostActive)
                {
                    m_CoinMagnetButton.sprite = m_CoinMagnetInactive;
                }
                else
                {
                    m_CoinMagnetButton.sprite = m_CoinMagnetActive;
                }
            }
            else
            {
                m_CoinMagnetButton.GetComponent<Button>().interactable = false;
            }
        }

        /// <summary>
        /// Does nothing when the boost is locked. If it is inactive, it pushes a
        /// BoostActivationPopup for this boost and leaves the sprite unchanged here. If it is
        /// active, it switches the boost off and shows the inactive sprite at once.
        /// </summary>
        public void ButtonEvent_CoinMultiplierBoost()
        {
            if (!BoostManager.Instance.CoinMultiplier.IsLocked())
            {
                if (!BoostManager.Instance.CoinMultiplier.BoostActive)
                {
                    BoostActivationPopup lPopup = UIManager.Instance.Push<BoostActivationPopup>();
                    lPopup.InitialSetup(BoostManager.Instance.CoinMultiplier);
                }
                else
                {
                    BoostManager.Instance.ToggleBoost(BoostManager.Instance.CoinMultiplier, false);
                    m_CoinMultiplierButton.sprite = m_CoinMultiplierInactive;
                }
            }
        }

        /// <summary>
        /// Same flow as the coin multiplier handler, applied to the checkpoint flag boost; the
        /// shield and coin magnet handlers below match it too.
        /// </summary>
        public void ButtonEvent_CheckpointFlagBoost()
        {
            if (!BoostManager.Instance.CheckpointFlag.IsLocked())
            {
                if (!BoostManager.Instance.CheckpointFlag.BoostActive)
                {
                    BoostActivationPopup lPopup = UIManager.Instance.Push<BoostActivationPopup>();
                    lPopup.InitialSetup(BoostManager.Instance.CheckpointFlag);
                }
                else
                {
                    BoostManager.Instance.ToggleBoost(BoostManager.Instance.CheckpointFlag, false);
                    m_CheckpointFlagButton.sprite = m_CheckpointFlagInactive;
                }
            }
        }

        public void ButtonEvent_ShieldBoost()
        {
            if (!BoostManager.Instance.Shield.IsLocked())
            {
                if (!BoostManager.Instance.Shield.BoostActive)
                {
                    BoostActivationPopup lPopup = UIManager.Instance.Push<BoostActivationPopup>();
                    lPopup.InitialSetup(BoostManager.Instance.Shield);
                }
                else
                {
                    BoostManager.Instance.ToggleBoost(BoostManager.Instance.Shield, false);
                    m_ShieldButton.sprite = m_ShieldInactive;
                }
            }
        }

        public void ButtonEvent_CoinMagnetBoost()
        {
            if (!BoostManager.Instance.CoinMagnet.IsLocked())
            {
                if (!BoostManager.Instance.CoinMagnet.BoostActive)
                {
                    BoostActivationPopup lPopup = UIManager.Instance.Push<BoostActivationPopup>();
                    lPopup.InitialSetup(BoostManager.Instance.CoinMagnet);
                }
                else
                {
                    BoostManager.Instance.ToggleBoost(BoostManager.Instance.CoinMagnet, false);
                    m_CoinMagnetButton.sprite = m_CoinMagnetInactive;
                }
            }
        }
    }
}
