// Stand-in for the Unity engine's UnityEngine.UI.Button (engine not shipped): a click runs the onClick listeners.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
        }

        /// <summary>
        /// Runs the listeners only while the button is active, enabled and interactable.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !interactable)
            {
                return;
            }
            m_OnClick.Invoke();
        }
    }
}
