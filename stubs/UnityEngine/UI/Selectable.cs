// Stand-in for the Unity engine's UnityEngine.UI.Selectable and its settings types (engine not shipped): the interactable flag of the controls that take input.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;

        /// <summary>
        /// A control that is not interactable ignores taps.
        /// </summary>
        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    // The files name the following settings types but read none of their members.

    [Serializable]
    public struct ColorBlock
    {
    }

    [Serializable]
    public struct Navigation
    {
    }

    [Serializable]
    public struct SpriteState
    {
    }

    [Serializable]
    public class AnimationTriggers
    {
    }
}
