// Stand-in for the Unity engine's UnityEngine.EventSystems.EventTrigger (engine not shipped): the files name only its event type.
using System;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }
    }
}
