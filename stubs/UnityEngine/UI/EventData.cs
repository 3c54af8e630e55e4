// Stand-in for the Unity engine's UnityEngine.EventSystems event data (engine not shipped): what a pointer event hands its handlers.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    /// <summary>
    /// One pointer (a finger) during a press, drag and release; EventSystem.Tap and Drag fill it.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public int pointerId { get; set; }

        /// <summary>
        /// The hit under the pointer; its screenPosition follows the pointer.
        /// </summary>
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public struct RaycastResult
    {
        public Vector2 screenPosition;
    }
}
