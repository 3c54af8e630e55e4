/*
 * Base component for objects placed in a ship room. It carries a serialized object ID, an unlock
 * level and a keep-in-future-upgrades flag, and holds a one-shot click callback that subclasses
 * fire from their own click handlers. The activation helpers toggle the whole GameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;
using AdvancedInspector;

namespace ShipRooms
{
    public class InRoomObject : MonoBehaviour, IEventSystemHandler
    {
        [ZenveVio.Validation.NotNull]
        [SerializeField] protected string m_ObjectID;
        public string ObjectID { get { return m_ObjectID; } }

        [ZenveVio.Validation.GteInt(0)]
        [UnityEngine.HideInInspector]
        [SerializeField]
        private ObscuredInt m_UnlockLevel;
        public int UnlockLevel { get { return m_UnlockLevel; } }

        /// <summary>
        /// Private inspector-only property, so the hidden m_UnlockLevel can still be edited through
        /// the custom inspector.
        /// </summary>
        [AdvancedInspector.Inspect]
        private int UnlockLevel_
        {
            get { return m_UnlockLevel; }
            set { m_UnlockLevel = value; }
        }


        [SerializeField] private bool m_KeepInFutureUpgrades;
        public bool KeepInFutureUpgrades { get { return m_KeepInFutureUpgrades; } }

        private System.Action m_ShipClickCallback;
        public System.Action ShipClickCallback { set { m_ShipClickCallback = value; } }

        public void RunShipClickCallback()
        {
            if (m_ShipClickCallback != null)
            {
                m_ShipClickCallback();
                // Cleared after running, so each assigned callback fires at most once; a callback
                // assigned from inside itself is wiped here too.
                m_ShipClickCallback = null;
            }
        }

        public void ActivateObject()
        {
            gameObject.SetActive(true);
        }

        public void DeactivateObject()
        {
            gameObject.SetActive(false);
        }
    }
}
