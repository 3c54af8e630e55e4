// Stand-in for the Lean Touch input library (not shipped): only the event types that Bolt's generated property providers name.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Lean.Touch
{
    public class LeanFinger
    {
    }

    /// <summary>
    /// Each component here only declares its event type and does nothing, unlike Lean Touch's
    /// components, which watch fingers and raise these events.
    /// </summary>
    public class LeanFingerDown : MonoBehaviour
    {
        [Serializable] public class LeanFingerEvent : UnityEvent<LeanFinger> { }
    }

    public class LeanFingerHeld : MonoBehaviour
    {
        [Serializable] public class FingerEvent : UnityEvent<LeanFinger> { }
    }

    public class LeanFingerSet : MonoBehaviour
    {
        [Serializable] public class LeanFingerEvent : UnityEvent<LeanFinger> { }
    }

    public class LeanFingerSwipe : MonoBehaviour
    {
        [Serializable] public class FingerEvent : UnityEvent<LeanFinger> { }
    }

    public class LeanFingerTap : MonoBehaviour
    {
        [Serializable] public class LeanFingerEvent : UnityEvent<LeanFinger> { }
    }

    public class LeanFingerTrail : MonoBehaviour
    {
        [Serializable] public class LeanFingerEvent : UnityEvent<LeanFinger> { }
    }

    public class LeanFingerUp : MonoBehaviour
    {
        [Serializable] public class LeanFingerEvent : UnityEvent<LeanFinger> { }
    }

    public class LeanMultiTap : MonoBehaviour
    {
        [Serializable] public class IntEvent : UnityEvent<int> { }
    }

    public class LeanSelectable : MonoBehaviour
    {
        [Serializable] public class LeanFingerEvent : UnityEvent<LeanFinger> { }
    }
}
