// Stand-in for the Unity engine's UnityEngine.UI Toggle, Dropdown, InputField, Scrollbar and ScrollRect (engine not shipped): the files name only their event and data types.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [Serializable]
        public class OptionDataList
        {
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }
    }

    [Serializable]
    public class FontData
    {
    }
}
