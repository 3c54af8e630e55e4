// Stand-in for the Unity engine's UnityEngine.EventSystems.UIBehaviour (engine not shipped): the base of the uGUI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        /// <summary>
        /// True while the component is enabled and its GameObject is active in the hierarchy.
        /// </summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
