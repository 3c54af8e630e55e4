/*
 * Drives the cockpit's navigation console. A click either opens the level select HUD or, while the
 * parent room is in narrative mode, asks the room to advance to its next screen. The console swaps
 * between a navigation view and a narrative view whose text comes from localised strings.
 * SetupNarrativeLocalisation fills those strings from the serialized enum names and has to run
 * before SetNarrativeScreenSprite, which indexes into them. Both screen-switching methods change
 * the screen objects only while the state-one machine object is active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ShipRooms
{
    public class NavigationMachine : InRoomObject
    {
        [SerializeField] private CockpitRoom m_ParentRoom;

        [SerializeField] private GameObject m_NavigationMachineState1;
        [SerializeField] private GameObject m_NavigationScreen;
        [SerializeField] private GameObject m_NarrativeScreen;

        [SerializeField] private Text m_LevelSelectText;
        [SerializeField] private Text m_NarrativeText;

        [SerializeField] private NarrativeEnumToString[] m_NarrativeEnums;
        private string[] m_LocalisedStrings;

        /// <summary>
        /// Valid indices for SetNarrativeScreenSprite run from 0 to this count minus one.
        /// </summary>
        public int NumberOfNarritiveScreens { get { return m_NarrativeEnums.Length; } }

        //--------------------------------------------------------------------------------------//

        public void ShipClick()
        {
            if (!m_ParentRoom.IsInNarrativeMode)
            {
                var lNavigationHUD = ZenveVio.SingletonMonoBehaviour<ZenveVio.UI.UIManager>.Instance.Push<Game.UI.NavigationHUD>();
                lNavigationHUD.InitialSetup(false);
                
                // Store ship based early access analytics
                bool lHasLevelSelectBeenOpened;
                // Record open level select
                SingletonMonoBehaviour<User>.Instance.GetSetting("EarlyAccess01_LevelSelectOpen", out lHasLevelSelectBeenOpened);
                // The flag is read from user settings; once it is set through the cloud setting,
                // this analytics step is not logged again on later clicks.
                if (!lHasLevelSelectBeenOpened)
                {
                    var lEventName = "Early Access_01";
                    var keys = new Dictionary<string, string>
                    {
                        { "Step_", "6: Level Select Open" }
                    };
                    ValvadorMetrics.LogEventWithParameters(lEventName, keys);
                    SingletonMonoBehaviour<User>.Instance.SetSettingCloud("EarlyAccess01_LevelSelectOpen", true);
                }
                
                // Fires the one-shot callback from InRoomObject only on the level-select path, not
                // when advancing the narrative.
                RunShipClickCallback();
            }
            else
            {
                m_ParentRoom.GoToNextScreen();
            }
        }

        //--------------------------------------------------------------------------------------//

        public void SetupNarrativeLocalisation()
        {
            // Rebuilt on each call and kept parallel to m_NarrativeEnums, so index i holds the
            // text for entry i.
            m_LocalisedStrings = new string[m_NarrativeEnums.Length];
            for (int i = 0; i < m_NarrativeEnums.Length; i++)
            {
                m_LocalisedStrings[i] = ZenveVio.Singleton<ZenveVio.LocalisationManager>.Instance.GetLocalisation(m_NarrativeEnums[i].LocalisationEnumString);
            }
        }

        public void SetNarrativeScreenToNavigation()
        {
            m_NarrativeText.gameObject.SetActive(false);
            m_LevelSelectText.gameObject.SetActive(true);

            // The text objects are toggled regardless, but the screen objects only change while
            // the state-one object is active.
            if (m_NavigationMachineState1.activeSelf)
            {
                m_NavigationScreen.SetActive(true);
                m_NarrativeScreen.SetActive(false);
            }
        }

        public void SetNarrativeScreenSprite(int lScreenIndex)
        {
            if (m_NavigationMachineState1.gameObject.activeSelf)
            {
                m_NarrativeText.gameObject.SetActive(true);
                m_LevelSelectText.gameObject.SetActive(false);

                m_NavigationScreen.SetActive(false);
                m_NarrativeScreen.SetActive(true);
                // Throws if SetupNarrativeLocalisation has not run yet or if lScreenIndex falls
                // outside the array.
                m_NarrativeText.text = m_LocalisedStrings[lScreenIndex];
            }
        }

        //--------------------------------------------------------------------------------------//

        [System.Serializable]
        struct NarrativeEnumToString
        {
            /// <summary>
            /// Stores the enum by member name rather than by numeric value, and this inspector
            /// property converts in both directions; Enum.Parse throws if the stored string is not
            /// a LocalisationEnum member name.
            /// </summary>
            [AdvancedInspector.Inspect]
            LocalisationEnum NarrativeEnum_
            {
                get { return (LocalisationEnum)System.Enum.Parse(typeof(LocalisationEnum), m_LocalisationEnumString); }
                set { m_LocalisationEnumString = value.ToString(); }
            }

            [UnityEngine.SerializeField][UnityEngine.HideInInspector] 
            private string m_LocalisationEnumString;
            public string LocalisationEnumString { get { return m_LocalisationEnumString; } }
        }

        //--------------------------------------------------------------------------------------//
    }
}
