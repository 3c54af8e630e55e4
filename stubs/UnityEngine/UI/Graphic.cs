// Stand-in for the Unity engine's UnityEngine.UI.Graphic and MaskableGraphic (engine not shipped): the base of Text and Image; nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
    }

    public abstract class MaskableGraphic : Graphic
    {
        [Serializable]
        public class CullStateChangedEvent : UnityEvent<bool>
        {
        }
    }
}
